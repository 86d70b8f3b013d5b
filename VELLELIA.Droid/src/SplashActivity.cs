/*
 * Launch screen that hands off to MainActivity and forwards any local-notification payload it was
 * started with. OnCreate stores that payload in a static field. OnResume then runs AppStartup as a
 * separate task, which builds the MainActivity intent, copies the payload into it when it is not
 * blank, and starts it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using CoreWSM;
using CoreWSM.debug;
using AndroidX.AppCompat.App;
using System;
using System.Threading.Tasks;

namespace VELLELIA.Droid
{
    /// <summary>
    /// NoHistory keeps the splash out of the back stack once MainActivity is shown.
    /// </summary>
    [Activity(Icon = "@mipmap/evrelio_launcher", Theme = "@style/SplashTheme", Label = "@string/app_name", MainLauncher = true, NoHistory = true, Exported = true, LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class SplashActivity : AppCompatActivity
    {
        /// <summary>
        /// OnCreate writes this and AppStartup reads it. GetStringExtra yields null when the extra
        /// is absent, so this can hold null.
        /// </summary>
        static string NotificationCenter_Data = "";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            ic_appsys.Config.OverwriteMaster(CoreDevice.device);
            try
            {
                CorePerformance.Track("SplashActivity OnCreate", true);
                base.OnCreate(savedInstanceState);
                NotificationCenter_Data = Intent.GetStringExtra("Plugin.LocalNotification.RETURN_REQUEST");
                CorePerformance.Track("SplashActivity OnCreate", false);
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        protected override void OnResume()
        {
            CoreLog.debug("SplashActivity OnResume");
            try
            {
                base.OnResume();
                // Running the hand-off as a task lets OnResume return without waiting for it.
                Task startupWork = new Task(() =>
                {
                    AppStartup();
                });
                startupWork.Start();
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        private async void AppStartup()
        {
            try
            {
                CorePerformance.Track("SplashActivity AppStartup", true);
                Intent mainActivity = new Intent(Android.App.Application.Context, typeof(MainActivity));
                // IsNullOrWhiteSpace covers both null and blank payloads, so MainActivity gets the
                // extra only when there is real data.
                if (!string.IsNullOrWhiteSpace(NotificationCenter_Data))
                {
                    mainActivity.PutExtra("Plugin.LocalNotification.RETURN_REQUEST", NotificationCenter_Data);
                }
                StartActivity(mainActivity);
                CorePerformance.Track("SplashActivity AppStartup", false);
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex);
            }
        }

        /// <summary>
        /// The empty override swallows the back key, so pressing back on the splash does nothing.
        /// </summary>
        public override void OnBackPressed() { }
    }
}
