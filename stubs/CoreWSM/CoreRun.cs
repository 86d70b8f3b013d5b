// Stand-in for the maker's CoreWSM framework (not to be had here): the settings store. It is a
// JSON file in the app data folder; a value not saved yet is the default the core or the
// project registered. Every save is raised on CoreViewmodel.CoreRun_Property_Instance.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace CoreWSM
{
    public class CoreRun
    {
        static readonly object Sync = new object();
        static JObject settings;
        static bool Phone_Is_German => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de";

        static readonly Dictionary<string, object> Defaults = new Dictionary<string, object>
        {
            ["User_ID"] = 0,
            ["User_Login"] = "",
            ["Language_Selected"] = Phone_Is_German ? "de" : "en",
            ["Language_Selected_Selected"] = Phone_Is_German ? "Deutsch" : "English",
            ["First_Setup_Finish"] = false,
            ["Mobile_Device_Allowed_Commercial"] = true,
            ["Ads_Personalized"] = false,
            ["Diagnostic_Data_Send"] = false,
            ["Notification_Silence"] = false,
            ["Notification_Vibrate"] = true,
            ["Notification_LED"] = true,
            ["Notification_Token"] = "",
            ["Device_ID"] = "",
        };

        public static bool Started { get; private set; }

        public static bool Is_First_Started { get; private set; }

        static string File_Path => Path.Combine(FileSystem.AppDataDirectory, "settings.json");

        public CoreRun()
        {
            lock (Sync)
            {
                Load();
                Started = true;
            }
        }

        static void Load()
        {
            if (settings != null) return;
            Is_First_Started = !File.Exists(File_Path);
            settings = Is_First_Started ? new JObject() : JObject.Parse(File.ReadAllText(File_Path));
            if (Is_First_Started)
            {
                settings["Device_ID"] = Guid.NewGuid().ToString("N");
                File.WriteAllText(File_Path, settings.ToString());
            }
        }

        /// <summary>The project's default for a setting it has not saved yet.</summary>
        public static void Register_Default(string key, object value)
        {
            lock (Sync) Defaults[key] = value;
        }

        public static T Get<T>(string key)
        {
            lock (Sync)
            {
                Load();
                if (settings.TryGetValue(key, out JToken saved)) return saved.ToObject<T>();
                return Defaults.TryGetValue(key, out object value) && value != null ? JToken.FromObject(value).ToObject<T>() : default(T);
            }
        }

        public static void Save(string key, object value)
        {
            lock (Sync)
            {
                Load();
                settings[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                File.WriteAllText(File_Path, settings.ToString());
            }
            CoreViewmodel.CoreRun_Property_Instance.Raise(key);
        }

        /// <summary>Counts a use of the app's feature.</summary>
        public static void Call_Stats(string name)
        {
            Save("Call_Stats_" + name, Get<int>("Call_Stats_" + name) + 1);
        }
    }

    /// <summary>The user's settings by name.</summary>
    public static class CoreUser
    {
        public static string Language_Selected => CoreRun.Get<string>(nameof(Language_Selected));
        public static bool First_Setup_Finish => CoreRun.Get<bool>(nameof(First_Setup_Finish));
        public static bool Notification_Silence => CoreRun.Get<bool>(nameof(Notification_Silence));
        public static bool Notification_Vibrate => CoreRun.Get<bool>(nameof(Notification_Vibrate));
        public static bool Notification_LED => CoreRun.Get<bool>(nameof(Notification_LED));
        public static bool Notification_Location_GPS_SunMoon => CoreRun.Get<bool>(nameof(Notification_Location_GPS_SunMoon));
        public static int Notification_Interval_Location_GPS_SunMoon => CoreRun.Get<int>(nameof(Notification_Interval_Location_GPS_SunMoon));
        public static string Notification_Hour_Location_GPS_SunMoon => CoreRun.Get<string>(nameof(Notification_Hour_Location_GPS_SunMoon));
    }
}
