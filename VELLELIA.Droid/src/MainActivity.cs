/*
 * Hosts the Xamarin.Forms app in an Android activity and starts its libraries. OnCreate sets the
 * tab and toolbar layouts, calls base, and then initializes Essentials, Forms, maps and
 * Forms9Patch. It then registers the exception handlers, starts the core runtime if needed, loads
 * App and hands the launch intent to the push and local notification handlers. Because the launch
 * mode is SingleTask, later intents reach the running instance through OnNewIntent, which forwards
 * them to the same handlers. Back presses, permission results and activity results are passed on
 * to other layers, and each timed step opens and closes a CorePerformance span with the same
 * label.
 */
using Android.App;
using Android.OS;
using System;
using System.Threading.Tasks;
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.interfaces;
using VELLELIA.ic_appsys;
using Plugin.LocalNotification;
using Android.Runtime;
using AiForms.Renderers.Droid;

#pragma warning disable CA1416
namespace VELLELIA.Droid
{
    /// <summary>
    /// Screen size and orientation are listed as handled changes, so a rotation does not destroy
    /// and recreate the activity and does not rerun OnCreate or OnDestroy.
    /// </summary>
    [Activity(Icon = "@mipmap/evrelio_launcher", Theme = "@style/MainTheme", Exported = true, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation,  LaunchMode = global::Android.Content.PM.LaunchMode.SingleTask)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // This is also called in MainApplication.OnCreate and is repeated here before the base
            // activity starts.
            Config.OverwriteMaster();

            CorePerformance.Track("Full Application", true);


            // Both layout resources must be set before base.OnCreate, because
            // FormsAppCompatActivity reads them while it builds its view.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(savedInstanceState);


            // An exception at any step skips the remaining steps and is reported instead of
            // crashing the activity. The outer span still closes after the catch, but the span of
            // the failing step stays open.
            try
            {
                CorePerformance.Track("MainActivity OnCreate Essentials", true);
                Xamarin.Essentials.Platform.Init(this, savedInstanceState);
                CorePerformance.Track("MainActivity OnCreate Essentials", false);


                CorePerformance.Track("MainActivity OnCreate Forms", true);
                // Flags only take effect when they are set before Forms.Init.
                Xamarin.Forms.Forms.SetFlags("Brush_Experimental");
                Xamarin.Forms.Forms.Init(this, savedInstanceState);
                SettingsViewInit.Init();
                Xamarin.FormsMaps.Init(this, savedInstanceState);
                CorePerformance.Track("MainActivity OnCreate Forms", false);


                CorePerformance.Track("MainActivity OnCreate Forms9Patch", true);
                Forms9Patch.Droid.Settings.Initialize(this);
                CorePerformance.Track("MainActivity OnCreate Forms9Patch", false);


                // Removed first, so the application's handler and a recreated activity leave one
                // subscription each; the activity's own handler goes in OnDestroy.
                AppDomain.CurrentDomain.UnhandledException -= CoreExceptionHandler.CurrentDomainOnUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += CoreExceptionHandler.CurrentDomainOnUnhandledException;
                TaskScheduler.UnobservedTaskException -= CoreExceptionHandler.TaskSchedulerOnUnobservedTaskException;
                TaskScheduler.UnobservedTaskException += CoreExceptionHandler.TaskSchedulerOnUnobservedTaskException;
                AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;



                // The notification center is given the activity before the launch intent is passed
                // to it at the end of this block.
                LocalNotificationCenter.MainActivity = this;


                CorePerformance.Track("MainActivity OnCreate CoreWSM", true);
                // A CoreRun is created only when none has started, so a recreated activity does
                // not create a second one.
                if (!CoreRun.Started) new CoreRun();
                CorePerformance.Track("MainActivity OnCreate CoreWSM", false);


                CoreAdsHelper.Start();


                CorePerformance.Track("MainActivity OnCreate LoadApplication", true);
                // This needs Forms and every renderer library to be initialized first.
                LoadApplication(new App());
                CorePerformance.Track("MainActivity OnCreate LoadApplication", false);


                CorePerformance.Track("MainActivity SwitchPushNotificationManager.ProcessIntent", true);
                // The launch intent is handled only after LoadApplication, so the Forms app
                // already exists when a notification tap is processed.
                SwitchPushNotificationManager.ProcessIntent(this, Intent);
                CorePerformance.Track("MainActivity SwitchPushNotificationManager.ProcessIntent", false);


                LocalNotificationCenter.NotifyNotificationTapped(Intent);

            }
            catch (Exception eg)
            {
                CoreExceptionHandler.SentryException(eg);
            }


            CorePerformance.Track("Full Application", false);
            CorePerformance.Performance_Complete();
        }





        /// <summary>
        /// The handler only logs and leaves e.Handled at its default, so the runtime still handles
        /// the throwable as usual.
        /// </summary>
        public void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            CoreLog.debug("CoreExceptionHandler AndroidEnvironment_UnhandledExceptionRaiser");
        }

        protected override void OnDestroy()
        {
            AndroidEnvironment.UnhandledExceptionRaiser -= AndroidEnvironment_UnhandledExceptionRaiser;

            base.OnDestroy();
        }

        /// <summary>
        /// Because of SingleTask, a notification tap while the activity is running arrives here and
        /// not in OnCreate.
        /// </summary>
        protected override void OnNewIntent(global::Android.Content.Intent intent)
        {
            CoreLog.debug("MainActivity OnNewIntent " + intent.ToString());
            try
            {
                LocalNotificationCenter.NotifyNotificationTapped(intent);

                SwitchPushNotificationManager.ProcessIntent(this, intent);


                base.OnNewIntent(intent);
            }
            catch (Exception eg)
            {
                CoreExceptionHandler.SentryException(eg);
            }
        }
        public override void OnBackPressed()
        {
            // base.OnBackPressed is passed as a callback, so CoreLayer decides whether default
            // back navigation happens.
            CoreLayer.SendBackPressed(base.OnBackPressed);
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            // Essentials completes its pending permission requests only when it receives these
            // results.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);          
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, global::Android.Content.Intent intent)
        {
            CoreLog.debug("MainActivity OnActivityResult " + requestCode.ToString() + " resultCode " + resultCode.ToString());
            base.OnActivityResult(requestCode, resultCode, intent);

            // Runs after base, so the Forms handling of the result comes first.
            ZXPlatform.Droid.Droid.OnActivityResult(requestCode, resultCode, intent);
        }
    }
}
