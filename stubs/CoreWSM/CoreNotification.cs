// Stand-in for the maker's CoreWSM framework (not to be had here): the reminders. They go to the
// phone's tray (Plugin.LocalNotification); a resync replaces a type's pending reminders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CoreWSM.config;
using CoreWSM.debug;
using CoreWSM.interfaces;
using CoreWSM.viewmodel;
using Plugin.LocalNotification;
using Plugin.LocalNotification.EventArgs;
using Xamarin.Forms;

namespace CoreWSM.config
{
    public static class CorePushConfig
    {
        public const string Notification_ID_Global = "Notification_ID_Global";
        /// <summary>How many days of reminders a resync schedules when the settings name none.</summary>
        public const int Notification_Interval_Days = 7;
    }
}

namespace CoreWSM.manager
{
    public static class CoreNotification
    {
        static int last_id;

        internal static int Next_Id() => Interlocked.Increment(ref last_id);

        /// <summary>Puts the reminder in the tray for its time; a time already past is skipped.</summary>
        public static void Send(NotificationWSM notification)
        {
            if (notification.Notify_DateTime_Local <= DateTime.Now)
            {
                CoreLog.debug("CoreNotification skipped, time is past " + notification.Notify_DateTime_Local);
                return;
            }
            LocalNotificationCenter.Current.Show(new NotificationRequest
            {
                NotificationId = Next_Id(),
                Title = notification.Title,
                Description = notification.Message,
                ReturningData = notification.Notification_Type,
                Silent = CoreUser.Notification_Silence,
                Schedule = new NotificationRequestSchedule { NotifyTime = notification.Notify_DateTime_Local },
                Android = new AndroidOptions
                {
                    ChannelId = notification.Channel_ID,
                    VibrationPattern = notification.Vibrate ? new long[] { 0, 300 } : null,
                    LedColor = CoreUser.Notification_LED ? 0xe47b00 : (int?)null
                }
            });
        }
    }

    public static class CoreNotification_Manager
    {
        static readonly object Sync = new object();

        /// <summary>Cancels the type's pending reminders and lets the project create them anew from today for the interval the settings give.</summary>
        public static void Resync_Type_Notification(string type)
        {
            lock (Sync)
            {
                CoreLog.debug("CoreNotification_Manager Resync_Type_Notification " + type);
                IList<NotificationRequest> pending = LocalNotificationCenter.Current.GetPendingNotificationList().Result;
                LocalNotificationCenter.Current.Cancel(pending.Where(n => n.ReturningData == type).Select(n => n.NotificationId).ToArray());

                int days = CoreRun.Get<int>("Notification_Interval_" + type);
                if (days <= 0) days = CorePushConfig.Notification_Interval_Days;
                DateTime start = DateTimeExtension.StartOfTheDay(CoreClock.DateTimeNow());
                DependencyService.Get<INotification_Manager>().Create_Type_Notification(type, new viewmodelCoreNotification_Interval
                {
                    Interval_In = "1D",
                    Interval_Start_DateTime = start,
                    Interval_End_DateTime = start.AddDays(days - 1)
                });
                CoreRun.Save("Notification_" + type + "_Last_Sync_DateTime", CoreClock.DateTimeNow());
            }
        }
    }
}

namespace CoreWSM
{
    public static class CoreNotification_Center
    {
        public static void Init() => CoreLog.debug("CoreNotification_Center Init channel " + CorePushConfig.Notification_ID_Global);

        public static void Check() => DependencyService.Get<INotification_Manager>().Check_All_Notification();

        /// <summary>Stores the push token the push service issued.</summary>
        public static void Notification_Token_CoU(PushTokenEventArgs token) => CoreRun.Save("Notification_Token", token.Token);
    }

    public static class CoreNotification_Open
    {
        /// <summary>A tapped reminder brings the home page.</summary>
        public static bool Delegate(NotificationActionEventArgs e)
        {
            if (!e.IsTapped) return false;
            CoreMenu.Navigate_To("menu_home");
            return true;
        }
    }

    public static class CoreNotification_Received
    {
        /// <summary>A received push shows as a notification now.</summary>
        public static void Received(PushNotificationReceivedEventArgs push)
        {
            push.Data.TryGetValue("title", out object title);
            push.Data.TryGetValue("body", out object body);
            LocalNotificationCenter.Current.Show(new NotificationRequest
            {
                NotificationId = manager.CoreNotification.Next_Id(),
                Title = title?.ToString(),
                Description = body?.ToString(),
                ReturningData = "Push",
                Silent = CoreUser.Notification_Silence
            });
        }
    }
}
