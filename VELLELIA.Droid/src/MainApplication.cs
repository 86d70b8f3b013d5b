/*
 * Sets up process-wide services in the Application subclass, whose OnCreate runs once per process
 * before any activity. It registers exception logging, starts performance tracking and config,
 * then starts push notifications and subscribes to token refresh, message and error events. The
 * token and message handlers call Config.OverwriteMaster themselves when CoreRun has not started,
 * because MainActivity may not have run in this process. A failure during push setup is reported
 * through SentryException.
 */
using Android.App;
using Android.Runtime;
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.interfaces;
using VELLELIA.ic_appsys;
using System;

namespace VELLELIA.Droid
{
    [Application]
    public class MainApplication : global::Android.App.Application
    {
        /// <summary>
        /// Xamarin.Android requires this JNI handle constructor on Application subclasses.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            CorePerformance.Track("MainApplication OnCreate", true);

            base.OnCreate();

            // MainActivity later removes and re-adds this same handler, so only one subscription
            // remains.
            AppDomain.CurrentDomain.UnhandledException += CoreExceptionHandler.CurrentDomainOnUnhandledException;
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;


            CorePerformance.Initialize();

            Config.OverwriteMaster();



            CorePerformance.Track("MainApplication OnCreate CrossSwitchPushNotification", true);
            try
            {
                CorePushStart.Start_Android();

                CorePerformance.Track("MainApplication OnCreate SwitchPushNotificationManager.Initialize", true);
                SwitchPushNotificationManager.Initialize(this);
                CorePerformance.Track("MainApplication OnCreate SwitchPushNotificationManager.Initialize", false);

                // The subscriptions are made only if the initialization calls before them did not
                // throw.
                CrossSwitchPushNotification.Current.OnTokenRefresh += (s, p) =>
                {
                    CoreLog.debug("MainApplication OnTokenRefresh");

                    if (!CoreRun.Started) Config.OverwriteMaster();


                    CoreNotification_Center.Notification_Token_CoU(p);
                };
                CrossSwitchPushNotification.Current.OnNotificationReceived += (s, p) =>
                {
                    CoreLog.debug("MainApplication OnNotificationReceived");

                    if (!CoreRun.Started) Config.OverwriteMaster();

                    CoreNotification_Received.Received(p);
                };
                CrossSwitchPushNotification.Current.OnNotificationError += (s, p) =>
                {
                    // Notification errors are only logged.
                    CoreLog.debugJSON("MainApplication OnNotificationError", p);
                };
            }
            catch (Exception eg)
            {
                CoreExceptionHandler.SentryException(eg);
            }
            CorePerformance.Track("MainApplication OnCreate CrossSwitchPushNotification", false);


            CorePerformance.Track("MainApplication OnCreate", false);
        }
        public void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            CoreLog.debug("CoreExceptionHandler AndroidEnvironment_UnhandledExceptionRaiser");
        }

    }
}
