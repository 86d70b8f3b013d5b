/*
 * Sets up the application at startup. It applies the theme colors, loads the XAML, initializes the
 * database, wires up notification taps and starts the main page, with start/stop performance
 * tracking around each stage. After startup it listens for property changes on a shared run-state
 * object. When language or notification settings change, it syncs user data and reschedules the
 * sun/moon notifications in the background. Exceptions during setup are reported rather than
 * rethrown, so the app object is still created.
 */
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.interfaces;
using CoreWSM.manager;
using CoreWSM.render;
using CoreWSM.viewmodel;
using Plugin.LocalNotification;
using Plugin.LocalNotification.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELLELIA
{
    public partial class App : Application
    {
        public App()
        {
            // Track with true starts a named timing and the matching call with false ends it; the
            // outer "App" pair closes after the catch, so it ends even when setup fails.
            CorePerformance.Track("App", true);

            // Setup
            try
            {
                // Runs before the colors and InitializeComponent, while MainPageStarted is called
                // only at the end of setup.
                CoreMaster.MainPageInit();

                CoreColor.AppHighlight = Color.FromHex("#e47b00");
                CoreColor.AppUserBackground1 = Color.FromHex("#e47b00");
                CoreColor.AppUserBackground2 = Color.FromHex("#ffc000");
                CoreColor.HeaderBackgroundColor = Color.FromHex("#e47b00");
                CoreColor.ButtonBackgroundColor = Color.FromHex("#777978");
                CoreColor.EntryBackground = Color.FromHex("#EBECF0");
                // Frame borders reuse the highlight color, so changing AppHighlight above changes
                // both.
                CoreColor.AppFrameBorderColor = CoreColor.AppHighlight;

                CorePerformance.Track("App InitializeComponent", true);
                InitializeComponent();
                CorePerformance.Track("App InitializeComponent", false);

                // App DB
                CorePerformance.Track("App CoreDB", true);
                // The database is initialized before the handlers below are attached, and they may
                // trigger user data syncs.
                CoreDB.Initialize();
                CorePerformance.Track("App CoreDB", false);

                // Handle Add Elements To List
                CoreViewmodel.CoreRun_Property_Instance.PropertyChanged += CoreRun_Instance_PropertyChanged;

                // Local Notification Setup
                LocalNotificationCenter.Current.NotificationActionTapped += (NotificationActionEventArgs e) =>
                {
                    CoreLog.debugJSON("CorePush App NotificationTapped", e);
                    // Tapped notification actions are logged as JSON and then passed, with their
                    // full event arguments, to the open handler.
                    CoreNotification_Open.Delegate(e);
                };

                // Try to prevent notification position exception
                // https://forums.xamarin.com/discussion/139342/invalid-java-class-ms-java-mainpage-is-not-derived-from-android-app-activity
                DependencyService.Get<IPage_Manager>().Check_Flyout_Default_Page(false);
                // The notification center starts only after the default flyout page check above.
                CoreNotification_Center.Init();

                // Adjust CoreMaster
                CorePerformance.Track("App MainPageStarted", true);
                CoreMaster.MainPageStarted();
                CorePerformance.Track("App MainPageStarted", false);
            }
            catch (Exception e1)
            {
                // The second argument is true here and in every other report in this class.
                CoreExceptionHandler.SentryException(e1, true);
            }

            CorePerformance.Track("App", false);
        }

        protected override void OnResume()
        {
            CoreLog.debug("App OnResume");

            // Handle when your app resumes
            base.OnResume();
            // Not awaited, so OnResume returns at once while the sync check runs on a thread pool
            // thread.
            Task.Run(async () =>
            {
                CoreUserSync.Check_Sync_Init();
            });
        }

        /// <summary>
        /// Property names not listed in the switch are ignored, and the try/catch reports any
        /// exception raised while dispatching a change.
        /// </summary>
        private async void CoreRun_Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CoreLog.debug("App CoreRun_Instance_PropertyChanged " + e.PropertyName);
                switch (e.PropertyName)
                {
                    case nameof(CoreUser.Language_Selected):
                        Sync_User_And_Notification();

                        break;

                    case nameof(CoreUser.First_Setup_Finish):
                        // Finishing first setup runs the default flyout page check again, the same
                        // check made during startup.
                        DependencyService.Get<IPage_Manager>().Check_Flyout_Default_Page(false);

                        break;

                    // A change to any of these notification settings triggers the same user sync
                    // and reschedule as a language change.
                    case nameof(CoreUser.Notification_Silence):
                    case nameof(CoreUser.Notification_Vibrate):
                    case nameof(CoreUser.Notification_LED):
                    case nameof(CoreUser.Notification_Location_GPS_SunMoon):
                    case nameof(CoreUser.Notification_Interval_Location_GPS_SunMoon):
                    case nameof(CoreUser.Notification_Hour_Location_GPS_SunMoon):
                        Sync_User_And_Notification();

                        break;
                }
            }
            catch (Exception exception)
            {
                CoreExceptionHandler.SentryException(exception, true);
            }
        }

        /// <summary>
        /// Callers do not await this, so its own try/catch reports what fails. The user data sync
        /// is started before the sun/moon notifications are rescheduled.
        /// </summary>
        private async void Sync_User_And_Notification()
        {
            try
            {
                // Awaiting the task lets the catch below see exceptions thrown inside the
                // background work.
                await Task.Run(async () =>
                {
                    DependencyService.Get<IUser_Manager>().Sync_User_Data(true);
                    CoreNotification_Manager.Resync_Type_Notification("Location_GPS_SunMoon");
                });
            }
            catch (Exception exception)
            {
                CoreExceptionHandler.SentryException(exception, true);
            }
        }
    }
}
