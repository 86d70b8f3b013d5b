// Stand-in for the maker's CoreWSM framework (not to be had here): logging, exception reports
// and timings. Reported exceptions are kept in Reported, so a caller can see that none went by.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace CoreWSM.debug
{
    public static class CoreLog
    {
        static readonly bool To_Console = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VELLELIA_LOG"));

        public static void debug(string message, bool show = true)
        {
            if (To_Console) Console.Error.WriteLine("[log] " + message);
            else System.Diagnostics.Debug.WriteLine(message);
        }

        public static void debugJSON(string message, object value, bool show = true)
        {
            string json;
            try { json = JsonConvert.SerializeObject(value, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore, MaxDepth = 3 }); }
            catch (Exception) { json = value?.ToString(); }
            debug(message + " " + json, show);
        }
    }

    public static class CoreExceptionHandler
    {
        public static readonly List<Exception> Reported = new List<Exception>();

        public static void SentryException(Exception exception, bool show = false)
        {
            lock (Reported) Reported.Add(exception);
            Console.Error.WriteLine("[exception reported] " + exception);
        }

        public static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e) =>
            SentryException(e.ExceptionObject as Exception ?? new Exception(e.ExceptionObject?.ToString()));

        public static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            SentryException(e.Exception);
            e.SetObserved();
        }
    }

    public static class CorePerformance
    {
        static readonly Dictionary<string, Stopwatch> Running = new Dictionary<string, Stopwatch>();
        static readonly Dictionary<string, TimeSpan> Done = new Dictionary<string, TimeSpan>();

        public static void Initialize()
        {
            lock (Running) { Running.Clear(); Done.Clear(); }
        }

        public static void Track(string name, bool start)
        {
            lock (Running)
            {
                if (start) Running[name] = Stopwatch.StartNew();
                else if (Running.TryGetValue(name, out Stopwatch watch))
                {
                    Done[name] = watch.Elapsed;
                    Running.Remove(name);
                }
            }
        }

        public static void Performance_Complete()
        {
            lock (Running)
                foreach (var entry in Done) CoreLog.debug("CorePerformance " + entry.Key + " " + entry.Value.TotalMilliseconds + " ms");
        }
    }
}
