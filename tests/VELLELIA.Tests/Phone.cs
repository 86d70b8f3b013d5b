using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using AndroidHost;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELLELIA.Tests
{
    /// <summary>
    /// Runs a test on a phone of its own: every app assembly is loaded anew, as in a new app
    /// process, with a new data folder, and the app starts through the launcher as on the device.
    /// </summary>
    public static class Phone
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(Phone).Assembly.Location);

        class Process_Context : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                if (name.Name.StartsWith("xunit")) return null;
                string path = Path.Combine(Bin, name.CultureName ?? "", name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        /// <summary>
        /// Outside a phone, runs the calling test on a new one (new data folder and sync store,
        /// GPS at Berlin unless given) and returns true; on the phone returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Fresh(string gps = "52.52,13.40")
        {
            if (AssemblyLoadContext.GetLoadContext(typeof(Phone).Assembly) != AssemblyLoadContext.Default) return false;
            string folder = Path.Combine(Path.GetTempPath(), "vellelia_tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("VELLELIA_DATA", Path.Combine(folder, "phone"));
            Environment.SetEnvironmentVariable("VELLELIA_SYNC", Path.Combine(folder, "sync_store.json"));
            Environment.SetEnvironmentVariable("VELLELIA_GPS", gps);
            Environment.SetEnvironmentVariable("VELLELIA_PERMISSION", null);
            Run(new StackFrame(1).GetMethod());
            return true;
        }

        /// <summary>The app is closed and started again: the next part of the test runs in a new process on the same data.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Restart(string part, string data_folder = null)
        {
            if (data_folder != null) Environment.SetEnvironmentVariable("VELLELIA_DATA", data_folder);
            Run(new StackFrame(1).GetMethod().DeclaringType.GetMethod(part, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
        }

        static void Run(MethodBase test)
        {
            Assembly tests = new Process_Context().LoadFromAssemblyPath(typeof(Phone).Assembly.Location);
            Type type = tests.GetType(test.DeclaringType.FullName);
            try { type.GetMethod(test.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>Starts the app as the launcher does, answering every dialog with the given answer.</summary>
        public static void Start(bool answer = true)
        {
            Screen.Auto_Answer = answer;
            Screen.Start();
        }

        /// <summary>Starts the app and waits for the home page to show the current location (the GPS at Berlin).</summary>
        public static void Start_In_Berlin()
        {
            Start();
            Wait(() => After("Position") == "52.52/13.4", "the current location");
        }

        public static void Wait(Func<bool> condition, string what, int timeout_ms = 20000)
        {
            Assert.True(Screen.Wait_Until(condition, timeout_ms), "waited in vain for: " + what + "\n" + Screen.Render());
        }

        /// <summary>The lines the screen shows now.</summary>
        public static string[] Shows() => Screen.Lines().Select(l => l.Line.Trim()).ToArray();

        /// <summary>The line after the first one showing the label, e.g. the time after "Sunrise".</summary>
        public static string After(string label)
        {
            string[] lines = Shows();
            int index = Array.IndexOf(lines, label);
            return index >= 0 && index + 1 < lines.Length ? lines[index + 1] : null;
        }

        /// <summary>The saved places as the location page lists them.</summary>
        public static string[] Listed() => VELLELIA.ic_pagemodel.Pagemodel_Holder.Pagemodel_Location_Instance.Location_List_Sorted_List.Select(r => r.Location_Name).ToArray();

        /// <summary>The time shown after the label, e.g. after "Sunrise".</summary>
        public static TimeSpan Time_After(string label) => DateTime.Parse(After(label), English).TimeOfDay;

        public static readonly CultureInfo English = new CultureInfo("en");

        /// <summary>Taps the home page's date text and picks the day in the picker it opens.</summary>
        public static void Set_Date(DateTime day)
        {
            Tap(Screen.Lines().First(l => l.Element is Label label && label.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.Command == null)).Text);
            Shown picker = Screen.Lines().First(l => l.Line.Contains("(picker open)"));
            Assert.True(Screen.Type(int.Parse(picker.Text.Substring(1)), day.ToString("yyyy-MM-dd")));
            Wait(() => Shows().Contains(day.ToString("ddd, d MMM yyyy", English)), "the day " + day.ToShortDateString());
        }

        /// <summary>Adds a place through the home page's add button and the form.</summary>
        public static void Add_Place(string name, string latitude, string longitude, string notice = "")
        {
            Tap("Add location");
            Wait(() => Screen.Top_Page is VELLELIA.ic_page.pageLocation_Entry, "the form");
            Screen.Type(1, name);
            Screen.Type(3, latitude);
            Screen.Type(4, longitude);
            Screen.Type(5, notice);
            Tap("Save");
            Wait(() => !(Screen.Top_Page is VELLELIA.ic_page.pageLocation_Entry), "the form to close");
        }

        /// <summary>Runs the action with the phone set to the given time zone.</summary>
        public static void In_Zone(string zone, Action action)
        {
            string before = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
            try { action(); }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", before);
                TimeZoneInfo.ClearCachedData();
            }
        }

        public static void Tap(string text) => Assert.True(Screen.Tap(text), "nothing shows " + text + "\n" + Screen.Render());

        public static void No_Exception_Reported() => Assert.Empty(CoreWSM.debug.CoreExceptionHandler.Reported);
    }
}
