// Stand-in for the Plugin.LocalNotification package (not served by the registry here): the phone's
// notification tray. It holds the scheduled notifications; a tap on one makes the system start the
// launcher activity with the RETURN_REQUEST extra, and NotifyNotificationTapped raises
// NotificationActionTapped for it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Plugin.LocalNotification.EventArgs;

namespace Plugin.LocalNotification
{
    public delegate void NotificationActionTappedEventHandler(NotificationActionEventArgs e);

    public class NotificationRequestSchedule
    {
        public DateTime? NotifyTime { get; set; }
    }

    public class AndroidOptions
    {
        public string ChannelId { get; set; }
        public long[] VibrationPattern { get; set; }
        public int? LedColor { get; set; }
    }

    public class NotificationRequest
    {
        public int NotificationId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ReturningData { get; set; }
        public bool Silent { get; set; }
        public NotificationRequestSchedule Schedule { get; set; } = new NotificationRequestSchedule();
        public AndroidOptions Android { get; set; } = new AndroidOptions();
    }

    public class LocalNotificationCenter
    {
        const string Return_Request = "Plugin.LocalNotification.RETURN_REQUEST";

        readonly List<NotificationRequest> tray = new List<NotificationRequest>();
        readonly Dictionary<int, NotificationRequest> tapped = new Dictionary<int, NotificationRequest>();

        public static LocalNotificationCenter Current { get; } = new LocalNotificationCenter();

        public static global::Android.App.Activity MainActivity { get; set; }

        public event NotificationActionTappedEventHandler NotificationActionTapped;

        /// <summary>
        /// Unlike the package, which posts or schedules an Android notification, this stub only
        /// keeps the request in an in-memory list and always returns true. Any request with the
        /// same NotificationId is dropped first. The schedule time is stored but only used for
        /// ordering, so nothing fires at it.
        /// </summary>
        public Task<bool> Show(NotificationRequest request)
        {
            lock (tray)
            {
                tray.RemoveAll(n => n.NotificationId == request.NotificationId);
                tray.Add(request);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Only removes requests from the in-memory list; no system notification is withdrawn here.
        /// </summary>
        public bool Cancel(params int[] notificationIdList)
        {
            lock (tray) return tray.RemoveAll(n => notificationIdList.Contains(n.NotificationId)) > 0;
        }

        public Task<IList<NotificationRequest>> GetPendingNotificationList()
        {
            lock (tray) return Task.FromResult<IList<NotificationRequest>>(tray.OrderBy(n => n.Schedule.NotifyTime).ToList());
        }

        /// <summary>The user taps the notification: it leaves the tray and the system opens the app with it.</summary>
        public void Tap(NotificationRequest request)
        {
            Cancel(request.NotificationId);
            lock (tray) tapped[request.NotificationId] = request;
            global::Android.App.AndroidSystem.Open_Launcher(request.NotificationId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Raises NotificationActionTapped when the intent comes from a tapped notification.</summary>
        public static bool NotifyNotificationTapped(global::Android.Content.Intent intent)
        {
            string returned = intent?.GetStringExtra(Return_Request);
            if (string.IsNullOrWhiteSpace(returned) || !int.TryParse(returned, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                return false;
            NotificationRequest request;
            lock (Current.tray) Current.tapped.TryGetValue(id, out request);
            Current.NotificationActionTapped?.Invoke(new NotificationActionEventArgs { ActionId = NotificationActionEventArgs.TapActionId, Request = request ?? new NotificationRequest { NotificationId = id } });
            return true;
        }
    }
}

namespace Plugin.LocalNotification.EventArgs
{
    public class NotificationActionEventArgs : System.EventArgs
    {
        public const int TapActionId = 1000000;
        public int ActionId { get; set; }
        public bool IsTapped => ActionId == TapActionId;
        public NotificationRequest Request { get; set; }
    }
}
