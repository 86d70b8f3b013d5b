// Stand-in for the Android-only parts of the Xamarin.Forms, AndroidX and Xamarin.Forms.Maps
// packages (no Android SDK here). Forms.Init gives Xamarin.Forms its platform services: the main
// thread runs inline, timers run on the thread pool, and the system resources are empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity { }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Application application;
        bool started, paused;

        protected void LoadApplication(Application application)
        {
            this.application = application;
        }

        protected override void OnResume()
        {
            if (!started) { started = true; application?.SendStart(); }
            else if (paused) application?.SendResume();
            paused = false;
        }

        protected override void OnPause()
        {
            paused = true;
            application?.SendSleep();
        }

        /// <summary>Back goes to Forms first (open page, navigation); when Forms has nothing to go back to, the activity ends.</summary>
        public override void OnBackPressed()
        {
            Page main = application?.MainPage;
            if (main != null && main.Navigation.ModalStack.Count > 0)
            {
                main.Navigation.PopModalAsync();
                return;
            }
            if (main != null && main.SendBackButtonPressed()) return;
            base.OnBackPressed();
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void SetFlags(params string[] flags) => Device.SetFlags(flags);

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new Platform_Services();
            Device.Info = new Phone_Info();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, System_Resources>();
        }

        class System_Resources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class Phone_Info : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class Thread_Pool_Ticker : Ticker
        {
            Timer timer;
            protected override void EnableTimer() => timer = new Timer(_ => SendSignals(), null, 0, 16);
            protected override void DisableTimer() => timer?.Dispose();
        }

        class Platform_Services : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            /// <summary>
            /// The action runs at once on the calling thread, unlike Android, which posts it to the
            /// UI thread to run later; with IsInvokeRequired false, calls from other threads also
            /// go straight through.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new Thread_Pool_Ticker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("no network on the stand-in device");

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the stand-in device");

            /// <summary>
            /// Nothing happens here, unlike Android, which opens the address in another app.
            /// </summary>
            public void OpenUriAction(Uri uri) { }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                // The callback runs on a thread-pool thread, unlike Android, where it runs on the
                // UI thread.
                timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
            }

            public void QuitApplication() { }

            /// <summary>
            /// Every view measures as zero size here, unlike Android, which measures the native
            /// view.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static void Init(Android.App.Activity activity, Bundle bundle) { }
    }
}
