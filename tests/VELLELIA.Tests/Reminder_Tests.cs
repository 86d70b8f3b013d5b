/*
 * Tests the daily sun and moon reminders, tapping a reminder, the weekly resync at startup, and
 * push messages. Tray reads the scheduled notification requests, and Reminder_On_In_Berlin
 * switches the reminder on from the Notifications page. Some tests continue through Phone.Restart.
 * Each named part runs as a new app process on the same data folder, so settings saved in one part
 * are read by the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidHost;
using CoreWSM;
using Plugin.LocalNotification;
using VELLELIA.ic_pagemodel;
using Xunit;

namespace VELLELIA.Tests
{
    public class Reminder_Tests
    {
        static IList<NotificationRequest> Tray() => Screen.Notifications();

        /// <summary>
        /// Waits for at least six reminders because today's 08:00 slot is left out once it has
        /// passed.
        /// </summary>
        static void Reminder_On_In_Berlin()
        {
            Phone.Start_In_Berlin();
            Screen.Menu();
            Phone.Tap("Notifications");
            Phone.Tap("Daily sun and moon reminder");
            Phone.Wait(() => Tray().Count >= 6, "the reminders");
        }

        [Fact]
        public void Reminder_Settings_Schedule_A_Day_Each_With_Tomorrows_Sun_And_Moon()
        {
            if (Phone.Fresh()) return;
            Reminder_On_In_Berlin();
            Assert.Contains("Daily sun and moon reminder [on]", Phone.Shows());

            DateTime today = DateTime.Today;
            // One slot per day at 08:00 for today and the next six days, keeping only future
            // times. At 10:00 today's slot is gone and six remain; at 07:00 all seven remain.
            var expected = Enumerable.Range(0, 7).Select(d => today.AddDays(d).AddHours(8)).Where(t => t > DateTime.Now);
            // Order matters: the tray must list the reminders from the earliest time on.
            Assert.Equal(expected, Tray().Select(n => n.Schedule.NotifyTime.Value));
            Assert.All(Tray(), n => Assert.Equal("VELLELIA", n.Title));
            NotificationRequest first = Tray()[0];
            var row = Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC[0];
            // A reminder describes the day after the date it fires, computed for the first saved
            // place.
            var tomorrow = row.SunAndMoonFor(first.Schedule.NotifyTime.Value.Date.AddDays(1));
            // Times use the English short-time pattern. Day length turns the stored ticks into a
            // DateTime and formats it as HH:mm, so 16 h 5 min shows as 16:05.
            Assert.Equal("Berlin Tomorrow: Sunrise: " + ((DateTime)tomorrow["SunTimes_Start_Sunrise"]).ToString("t", Phone.English)
                + " / Sunset: " + ((DateTime)tomorrow["SunTimes_Start_Sunset"]).ToString("t", Phone.English)
                + " / Day length: " + new DateTime((long)tomorrow["Sunlight_Duration_Ticks"]).ToString("HH:mm")
                + " / Moon phase: " + tomorrow["Location_MoonTimes_Phase"], first.Description);

            // Field 1 is the reminder hour; 23:59 is still ahead today, so all seven days are
            // rescheduled.
            Screen.Type(1, "23:59");
            Phone.Wait(() => Tray().Count == 7 && Tray().All(n => n.Schedule.NotifyTime.Value.TimeOfDay == new TimeSpan(23, 59, 0)), "the reminders at the new hour");
            Assert.Equal("23:59", CoreRun.Get<string>("Notification_Hour_Location_GPS_SunMoon"));

            // Each tap flips a switch, and the reminders are rescheduled silent, with no vibration
            // pattern and no LED colour.
            Phone.Tap("Silent");
            Phone.Tap("Vibration");
            Phone.Tap("Light");
            Phone.Wait(() => Tray().Count == 7 && Tray().All(n => n.Silent && n.Android.VibrationPattern == null && n.Android.LedColor == null), "reminders silent, without vibration and light");
            Assert.True(CoreRun.Get<bool>("Notification_Silence"));

            // Switching the reminder off removes every scheduled reminder.
            Phone.Tap("Daily sun and moon reminder");
            Phone.Wait(() => Tray().Count == 0, "no reminders");
            Phone.No_Exception_Reported();
        }

        static DateTime Last_Resync => CoreRun.Get<DateTime>("Notification_Location_GPS_SunMoon_Last_Sync_DateTime");

        [Fact]
        public void Database_Start_Resyncs_When_The_Last_Resync_Is_Seven_Days_Old_Only()
        {
            if (Phone.Fresh()) return;
            Reminder_On_In_Berlin();

            // Continues in Six_Days_Old as a new process on the same data, with the reminder left
            // on.
            Phone.Restart(nameof(Six_Days_Old));
        }

        void Six_Days_Old()
        {
            // Six days is not old enough: within 1.5 s the stored sync time does not move to
            // within the last day.
            CoreRun.Save("Notification_Location_GPS_SunMoon_Last_Sync_DateTime", DateTime.Now.AddDays(-6));
            Phone.Start();
            Assert.False(Screen.Wait_Until(() => Last_Resync > DateTime.Now.AddDays(-1), 1500));

            Phone.Restart(nameof(Seven_Days_Old));
        }

        void Seven_Days_Old()
        {
            // At seven days the start resyncs, stamps the time as now and reschedules the
            // reminders from the kept Berlin position.
            CoreRun.Save("Notification_Location_GPS_SunMoon_Last_Sync_DateTime", DateTime.Now.AddDays(-7));
            Phone.Start();
            Phone.Wait(() => Last_Resync > DateTime.Now.AddMinutes(-1), "a resync");
            Phone.Wait(() => Tray().Count >= 6 && Tray().All(n => n.Description.StartsWith("Berlin")), "the reminders for the kept position");

            Phone.Restart(nameof(Old_But_Switched_Off));
        }

        void Old_But_Switched_Off()
        {
            // Even eight days old, a switched-off reminder causes no resync.
            CoreRun.Save("Notification_Location_GPS_SunMoon", false);
            CoreRun.Save("Notification_Location_GPS_SunMoon_Last_Sync_DateTime", DateTime.Now.AddDays(-8));
            Phone.Start();
            Assert.False(Screen.Wait_Until(() => Last_Resync > DateTime.Now.AddDays(-1), 1500));
        }

        [Fact]
        public void Tapping_A_Reminder_Brings_The_Running_App_To_Its_Home_Page()
        {
            if (Phone.Fresh()) return;
            Reminder_On_In_Berlin();
            // Keeps the running activity so the assert below can show that the tap reused it
            // instead of starting a new one.
            var main = Android.App.AndroidSystem.Top;
            bool tapped = false;
            LocalNotificationCenter.Current.NotificationActionTapped += e => tapped = e.IsTapped;

            // Opens one of the scheduled reminders as if the user tapped it in the tray.
            Assert.True(Screen.Open_Notification(1));

            Phone.Wait(() => Screen.Top_Page is ic_page.pageMain, "the home page");
            Assert.True(tapped);
            Assert.Same(main, Android.App.AndroidSystem.Top);
            Phone.No_Exception_Reported();

            Phone.Restart(nameof(Tapped_While_The_App_Is_Not_Running));
        }

        void Tapped_While_The_App_Is_Not_Running()
        {
            bool tapped = false;
            LocalNotificationCenter.Current.NotificationActionTapped += e => tapped = e.IsTapped;

            // Starts the app from a notification tap with no app running; the tap event must reach
            // the handler subscribed in this new process.
            Android.App.AndroidSystem.Start(typeof(Droid.MainActivity).Assembly, "1");

            Phone.Wait(() => tapped, "the tap handed to the new app");
            Assert.IsType<Droid.MainActivity>(Android.App.AndroidSystem.Top);
        }

        [Fact]
        public void Push_Token_Is_Stored_And_A_Received_Push_Shows_As_A_Notification()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            // The push token is stored as a 32-character string.
            Phone.Wait(() => CoreRun.Get<string>("Notification_Token").Length == 32, "the push token");

            CrossSwitchPushNotification.Current.Deliver(new Dictionary<string, object> { ["title"] = "News", ["body"] = "Eclipse tomorrow" });

            // The reminder was not switched on in this test, so the delivered push is the only
            // tray entry.
            NotificationRequest push = Tray().Single();
            Assert.Equal("News", push.Title);
            Assert.Equal("Eclipse tomorrow", push.Description);
            Phone.No_Exception_Reported();
        }
    }
}
