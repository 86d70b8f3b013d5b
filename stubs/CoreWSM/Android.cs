// Stand-in for the Android-only parts of the maker's CoreWSM framework (not to be had here): the
// back key, the device, the push service (it issues a token once started and hands on the
// pushes it receives) and the scanner platform, which only logs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreWSM.debug;
using Xamarin.Forms;

namespace CoreWSM
{
    public static class CoreLayer
    {
        /// <summary>Back closes the open layer; without one the given back action runs.</summary>
        public static void SendBackPressed(Action back)
        {
            INavigation navigation = Application.Current?.MainPage?.Navigation;
            if (navigation != null && navigation.ModalStack.LastOrDefault() is helper.LayerPage) navigation.PopModalAsync(false);
            else back();
        }
    }

    public static class CoreDevice
    {
        public static string device = "Android";
    }

    public static class CorePushStart
    {
        public static void Start_Android() => CoreLog.debug("CorePushStart Start_Android");
    }

    public class PushTokenEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class PushNotificationReceivedEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; } = new Dictionary<string, object>();
    }

    public class PushNotificationErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public static class SwitchPushNotificationManager
    {
        public static void Initialize(Android.App.Application application) => CrossSwitchPushNotification.Current.Start();

        public static void ProcessIntent(Android.App.Activity activity, Android.Content.Intent intent) => CoreLog.debug("SwitchPushNotificationManager ProcessIntent " + intent);
    }

    public class CrossSwitchPushNotification
    {
        public static CrossSwitchPushNotification Current { get; } = new CrossSwitchPushNotification();

        string token;

        internal void Start() => token = token ?? Guid.NewGuid().ToString("N");

        /// <summary>A listener gets the issued token once it is there, as the push service hands it out.</summary>
        public event EventHandler<PushTokenEventArgs> OnTokenRefresh
        {
            add
            {
                if (token != null) Task.Run(() => value(this, new PushTokenEventArgs { Token = token }));
            }
            // The token is handed out once, so there is nothing to take back.
            remove { }
        }

        public event EventHandler<PushNotificationReceivedEventArgs> OnNotificationReceived;

        public event EventHandler<PushNotificationErrorEventArgs> OnNotificationError;

        /// <summary>The push service delivers a message to the app.</summary>
        public void Deliver(IDictionary<string, object> data)
        {
            if (OnNotificationReceived == null) OnNotificationError?.Invoke(this, new PushNotificationErrorEventArgs { Message = "no receiver" });
            else OnNotificationReceived(this, new PushNotificationReceivedEventArgs { Data = data });
        }
    }
}

namespace ZXPlatform.Droid
{
    public static class Droid
    {
        public static void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent intent) =>
            CoreWSM.debug.CoreLog.debug("ZXPlatform OnActivityResult " + requestCode);
    }
}
