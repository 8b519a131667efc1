using System;
using System.Collections.Generic;
using System.IO;
using AndroidDevice;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalraVia.Tests
{
    /// <summary>
    /// Starts the app as MainActivity does, on the phone stand-in, with the local database in a
    /// temporary HOME; alerts are recorded and answered from Answers (else "OK").
    /// </summary>
    public class Harness
    {
        static Harness()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("ralravia").FullName);
        }

        public List<string> Alerts { get; } = new List<string>();
        public Queue<string> Answers { get; } = new Queue<string>();
        public Phone Phone { get; private set; }
        public Page Top => Phone.Top;

        public static Harness Start()
        {
            var harness = new Harness();
            harness.Phone = new Phone(alert =>
            {
                harness.Alerts.Add(alert);
                return harness.Answers.Count > 0 ? harness.Answers.Dequeue() : "OK";
            });
            harness.Phone.Start();
            return harness;
        }
    }
}
