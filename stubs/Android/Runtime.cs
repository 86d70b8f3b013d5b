// Stand-in for the Android runtime part of Mono.Android (no Android SDK here): the types the app names.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Raise(Exception exception)
        {
            var args = new RaiseThrowableEventArgs(exception);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.OS
{
    /// <summary>The saved state of an activity; the system here starts every activity without one.</summary>
    public class Bundle
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum Permission { Denied = -1, Granted = 0 }
}
