// Stand-in for the Android system's part (no device here): it starts the app's [Application]
// class and its launcher activity, keeps the back stack, routes intents, back presses and
// permission answers to the activities, and wraps their failures as the runtime does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

namespace Android.App
{
    public static class AndroidSystem
    {
        static readonly List<Activity> Back_Stack = new List<Activity>();
        static Assembly App_Assembly;

        /// <summary>The activity in front, or null when the app has no activity.</summary>
        public static Activity Top
        {
            get { lock (Back_Stack) return Back_Stack.LastOrDefault(); }
        }

        /// <summary>Starts the app the way the launcher does: the application first, then the launcher activity.</summary>
        public static void Start(Assembly app_assembly, string notification_request = null)
        {
            App_Assembly = app_assembly;
            Type application_type = app_assembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            if (application_type != null && Application.Context == null)
            {
                var application = (Application)Activator.CreateInstance(application_type, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                Application.Context = application;
                Guard(application.OnCreate);
            }
            Open_Launcher(notification_request);
        }

        /// <summary>Starts the launcher activity, with the extra a tapped local notification carries when given.</summary>
        public static void Open_Launcher(string notification_request = null)
        {
            Type launcher = App_Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Application.Context, launcher);
            if (notification_request != null) intent.PutExtra("Plugin.LocalNotification.RETURN_REQUEST", notification_request);
            Start_Activity(null, intent);
        }

        internal static void Start_Activity(Activity caller, Intent intent)
        {
            var attribute = intent.Component.GetCustomAttribute<ActivityAttribute>() ?? new ActivityAttribute();
            Activity previous = Top;
            Activity running;
            lock (Back_Stack) running = Back_Stack.FirstOrDefault(a => a.GetType() == intent.Component);

            if (running != null && attribute.LaunchMode == LaunchMode.SingleTask)
            {
                // The running instance is brought to the front and gets the intent.
                lock (Back_Stack)
                {
                    int above = Back_Stack.IndexOf(running) + 1;
                    Back_Stack.RemoveRange(above, Back_Stack.Count - above);
                }
                if (previous != null && previous != running) Guard(previous.Pause);
                Guard(() => running.New_Intent(intent));
                Guard(running.Resume);
            }
            else
            {
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                if (previous != null) Guard(previous.Pause);
                lock (Back_Stack) Back_Stack.Add(activity);
                Guard(() => activity.Create(null));
                Guard(activity.Start);
                Guard(activity.Resume);
            }

            // An activity without history ends once it has started another.
            if (caller != null && caller.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                Finish(caller);
        }

        internal static void Finish(Activity activity)
        {
            bool was_top = activity == Top;
            lock (Back_Stack) Back_Stack.Remove(activity);
            Guard(activity.Destroy);
            if (was_top && Top != null) Guard(Top.Resume);
        }

        /// <summary>The back key.</summary>
        public static void Back()
        {
            Activity top = Top;
            if (top != null) Guard(top.OnBackPressed);
        }

        /// <summary>The permission dialog: granted, unless VELLELIA_PERMISSION=denied.</summary>
        internal static void Request_Permissions(string[] permissions, int request_code)
        {
            Permission answer = string.Equals(Environment.GetEnvironmentVariable("VELLELIA_PERMISSION"), "denied", StringComparison.OrdinalIgnoreCase)
                ? Permission.Denied : Permission.Granted;
            Activity top = Top;
            top?.OnRequestPermissionsResult(request_code, permissions, permissions.Select(p => answer).ToArray());
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception exception) when (AndroidEnvironment.Raise(exception)) { }
        }
    }
}
