// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init gives Xamarin.Forms plain platform
// services on the main Looper, the activity loads the application, and renderers get their
// element and a native control the way the platform hands them on.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            Handler = handler;
            Target = target;
        }

        public Type Handler { get; }
        public Type Target { get; }
    }

    public static class Forms
    {
        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        /// <summary>The app's own file store, a folder in the user's local data.</summary>
        class AppStore : IIsolatedStorageFile
        {
            static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "RalraVia.store");

            static string Full(string path) => Path.Combine(Root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => SynchronizationContext.Current != _looper;
            /// <summary>
            /// The theme is always Light here, while Xamarin.Forms on Android reads it from the
            /// device's night-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            readonly Looper _looper = Looper.MainLooper;

            public void BeginInvokeOnMainThread(Action action) => _looper.Post(_ => action(), null);

            /// <summary>
            /// Xamarin.Forms on Android hands back a ticker that drives animations; this stub
            /// throws instead, so any animation call fails.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException("no animations on this device");

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => input.GetHashCode().ToString("x");

            /// <summary>
            /// Returns the GetHash text, the string's hash code in hex, not the MD5 digest
            /// Xamarin.Forms computes.
            /// </summary>
            public string GetMD5Hash(string input) => GetHash(input);

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
                => size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 14 : size == NamedSize.Large ? 22 : 18;

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new HttpClient())
                    return new MemoryStream(await client.GetByteArrayAsync(uri));
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();

            /// <summary>
            /// Only prints the address to the console, where Xamarin.Forms on Android opens it with
            /// a view intent.
            /// </summary>
            public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri);

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => BeginInvokeOnMainThread(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
            }

            public void QuitApplication() { }

            /// <summary>
            /// Every view measures 100 by 20 here, whatever its content or the constraints given,
            /// unlike the platform, which measures the native view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class FormsAppCompatActivity : Activity
    {
        /// <summary>Shows the application; its main page is what the phone displays.</summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            EnablePage(application);
            application.PropertyChanged += (sender, e) => EnablePage(application);
        }

        static void EnablePage(Application application)
        {
            if (application.MainPage != null) application.MainPage.IsPlatformEnabled = true;
        }
    }
}

namespace Syncfusion.ListView.XForms.Android
{
    /// <summary>Renders an SfListView as a native list view.</summary>
    public class ListViewRenderer
    {
        public global::Android.Widget.ListView Control { get; private set; }

        public SfListView Element { get; private set; }

        /// <summary>Called by the platform when the renderer is given an element, or loses it (null).</summary>
        public void SetElement(SfListView element)
        {
            var old = Element;
            Element = element;
            if (element != null && Control == null) Control = new global::Android.Widget.ListView();
            OnElementChanged(new ElementChangedEventArgs<SfListView>(old, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<SfListView> e) { }
    }
}
