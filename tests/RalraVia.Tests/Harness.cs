using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MarshalApi;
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
        /// <summary>The web service stand-in, started once on a free loopback port.</summary>
        public static readonly string ServiceUrl;

        static Harness()
        {
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("ralravia").FullName);
            var service = MarshalServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
            service.StartAsync().GetAwaiter().GetResult();
            ServiceUrl = service.Urls.First() + "/";
            Environment.SetEnvironmentVariable("RALRAVIA_REST_URL", ServiceUrl);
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
