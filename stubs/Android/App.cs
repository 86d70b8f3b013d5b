// Stand-in for Android.App of Mono.Android (no Android SDK here): activities and the application,
// with the lifecycle calls the system makes on them.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) { }

        /// <summary>The running application, once the system has created it.</summary>
        public static Context Context { get; internal set; }

        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        /// <summary>
        /// The base calls are empty here and do nothing, unlike Android, which throws when an
        /// activity's override skips calling them.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Content.PM.Permission[] grantResults) { }

        public void StartActivity(Intent intent) => AndroidSystem.Start_Activity(this, intent);

        /// <summary>
        /// The answer arrives through AndroidSystem before this call returns, unlike Android, which
        /// shows a dialog and calls back later.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) => AndroidSystem.Request_Permissions(permissions, requestCode);

        public void Finish() => AndroidSystem.Finish(this);

        internal void Create(Bundle state) => OnCreate(state);
        internal void Start() => OnStart();
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Destroy() => OnDestroy();
        internal void New_Intent(Intent intent) => OnNewIntent(intent);
    }
}
