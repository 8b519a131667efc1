using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using MarshalApi;
using static RalraVia.Models.MarshalAppTables;
using AndroidDevice;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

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

        static bool started;

        /// <summary>Starts the app as a new process would; unless asked to keep it, no stored account is still logged in.</summary>
        public static Harness Start(bool keepLogin = false)
        {
            if (started && !keepLogin)
                foreach (var user in App.Database.GetItemsAsync<TblUsersAccount>().Result)
                {
                    user.LoggedIn = false;
                    App.Database.SaveItemAsync(user).Wait();
                }
            started = true;
            App.SelectedEvent = null;
            var harness = new Harness();
            harness.Phone = new Phone(alert =>
            {
                harness.Alerts.Add(alert);
                return harness.Answers.Count > 0 ? harness.Answers.Dequeue() : "OK";
            });
            harness.Phone.Start();
            return harness;
        }

        /// <summary>The number the screen shows for the first element whose line holds the text.</summary>
        public string Number(string text)
        {
            var line = Phone.Render().Split('\n').Select(l => l.Trim()).First(l => l.Contains(text));
            return line.Substring(1, line.IndexOf(']') - 1);
        }

        /// <summary>Lets the app work until the condition holds (or a few seconds have passed).</summary>
        public void WaitFor(Func<bool> done)
        {
            for (var i = 0; i < 20 && !done(); i++) Phone.Run(() => { });
        }

        public void Tap(string text) => Phone.Do("tap " + Number(text));

        public void Type(string field, string value) => Phone.Do($"type {Number(field)} {value}".TrimEnd());

        /// <summary>Starts the app, logs in and, when given, opens that page from the side menu.</summary>
        public static Harness LoggedIn(string cpr, string password, string menu = null)
        {
            var harness = Start();
            harness.LogIn(cpr, password);
            if (menu != null)
            {
                harness.Tap("burgerIcon");
                harness.Tap("button " + menu);
            }
            return harness;
        }

        /// <summary>What the phone printed of its own (what the browser or dialer would open) while acting.</summary>
        public static string Printed(Action action)
        {
            var output = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try { action(); } finally { Console.SetOut(output); }
            return printed.ToString();
        }

        /// <summary>The scanner on top reads the code twice before the main thread runs, as a camera does over two frames.</summary>
        public void ScanTwice(string code)
        {
            var read = (ZXingScannerPage.ScanResultDelegate)typeof(ZXingScannerPage).GetField(nameof(ZXingScannerPage.OnScanResult), BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Top);
            var result = new ZXing.Result(code, null, null, ZXing.BarcodeFormat.QR_CODE);
            read(result);
            read(result);
            Phone.Run(() => { });
        }

        public void LogIn(string cpr, string password)
        {
            Type("Email / CPR Number", cpr);
            Type("Password", password);
            Tap("button Login");
        }
    }
}
