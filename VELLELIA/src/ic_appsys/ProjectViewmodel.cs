/*
 * Exposes one shared CoreRun_Storage_Project, created when ProjectViewmodel is first used, for
 * settings pages to bind. Each property converts between a typed value and a CoreRun key, and
 * property-change notifications from CoreViewmodel.CoreRun_Property_Instance are relayed so
 * bindings refresh after a save. A getter reads CoreRun each time it runs, so it caches nothing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using CoreWSM;

namespace VELLELIA.ic_appsys
{
    public static class ProjectViewmodel
    {
        public static CoreRun_Storage_Project CoreRun_Storage_Project_Instance { get; } = new CoreRun_Storage_Project();
    }

    /// <summary>
    /// The settings the settings pages bind: each App_Cache_Data_ property is read from and
    /// saved to CoreRun under the name after App_Cache_Data_, and every save is raised back under
    /// the property's name.
    /// </summary>
    public class CoreRun_Storage_Project : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public CoreRun_Storage_Project()
        {
            // Every relayed name gets the prefix, so a change reported as "Selected_Year" is
            // raised as "App_Cache_Data_Selected_Year", which matches the property name. A key
            // with no matching property raises a name that no binding listens to. Each instance
            // adds its own handler and never removes it.
            CoreViewmodel.CoreRun_Property_Instance.PropertyChanged += (sender, e) =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("App_Cache_Data_" + e.PropertyName));
        }

        public string App_Cache_Data_Language_Selected_Selected
        {
            get { return CoreRun.Get<string>("Language_Selected_Selected"); }
            set { CoreRun.Save("Language_Selected_Selected", value); }
        }

        public bool App_Cache_Data_Mobile_Device_Allowed_Commercial
        {
            get { return CoreRun.Get<bool>("Mobile_Device_Allowed_Commercial"); }
            set { CoreRun.Save("Mobile_Device_Allowed_Commercial", value); }
        }

        public bool App_Cache_Data_Ads_Personalized
        {
            get { return CoreRun.Get<bool>("Ads_Personalized"); }
            set { CoreRun.Save("Ads_Personalized", value); }
        }

        public bool App_Cache_Data_Diagnostic_Data_Send
        {
            get { return CoreRun.Get<bool>("Diagnostic_Data_Send"); }
            set { CoreRun.Save("Diagnostic_Data_Send", value); }
        }

        public bool App_Cache_Data_Notification_Location_GPS_SunMoon
        {
            get { return CoreRun.Get<bool>("Notification_Location_GPS_SunMoon"); }
            set { CoreRun.Save("Notification_Location_GPS_SunMoon", value); }
        }

        /// <summary>
        /// Stored as "HH:mm", as the notification manager reads it.
        /// </summary>
        public TimeSpan App_Cache_Data_Notification_Hour_Location_GPS_SunMoon
        {
            // Parsed with the invariant culture, so "08:30" gives 8 hours 30 minutes whatever the
            // device language is. TimeSpan.Parse throws if the stored text is null or is not a
            // valid time.
            get { return TimeSpan.Parse(CoreRun.Get<string>("Notification_Hour_Location_GPS_SunMoon"), CultureInfo.InvariantCulture); }
            // The custom format keeps only hours and minutes: 8 hours 30 minutes saves as "08:30".
            // Any days or seconds are dropped, so 1 day 2 hours saves as "02:00".
            set { CoreRun.Save("Notification_Hour_Location_GPS_SunMoon", value.ToString(@"hh\:mm", CultureInfo.InvariantCulture)); }
        }

        public bool App_Cache_Data_Notification_Silence
        {
            get { return CoreRun.Get<bool>("Notification_Silence"); }
            set { CoreRun.Save("Notification_Silence", value); }
        }

        public bool App_Cache_Data_Notification_Vibrate
        {
            get { return CoreRun.Get<bool>("Notification_Vibrate"); }
            set { CoreRun.Save("Notification_Vibrate", value); }
        }

        public bool App_Cache_Data_Notification_LED
        {
            get { return CoreRun.Get<bool>("Notification_LED"); }
            set { CoreRun.Save("Notification_LED", value); }
        }

        /// <summary>
        /// Its default is the year registered by Config.OverwriteMaster.
        /// </summary>
        public int App_Cache_Data_Selected_Year
        {
            get { return CoreRun.Get<int>("Selected_Year"); }
            set { CoreRun.Save("Selected_Year", value); }
        }
    }
}
