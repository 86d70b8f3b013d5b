/*
 * Registers five manager implementations with the Xamarin.Forms DependencyService, one database
 * table type, the app's resource texts and the default values of the project's settings, all in
 * one try block. The parameterless overload passes CoreDevice.device, and the device string is
 * only logged. If any step throws, the steps after it are skipped, and the exception goes to
 * CoreExceptionHandler.SentryException instead of reaching the caller.
 */
using System;
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.helper;
using CoreWSM.interfaces;
using VELLELIA.ic_service;
using Xamarin.Forms;

namespace VELLELIA.ic_appsys
{
    /// <summary>
    /// Hands the project's parts to the core: the managers, the table, the texts and the defaults
    /// of the project's settings. Runs again on every start of an Android component, so every
    /// step may repeat.
    /// </summary>
    public static class Config
    {
        public static void OverwriteMaster()
        {
            OverwriteMaster(CoreDevice.device);
        }

        public static void OverwriteMaster(string Device_In)
        {
            CoreLog.debug("Config OverwriteMaster " + Device_In);

            try
            {
                DependencyService.Register<IDB_Manager, classDB_Manager>();
                DependencyService.Register<IList_Data_Manager, classList_Data_Manager>();
                DependencyService.Register<INotification_Manager, classNotification_Manager>();
                DependencyService.Register<IPage_Manager, classPage_Manager>();
                DependencyService.Register<IUser_Manager, classUser_Manager>();

                CoreDB.Register_Table(typeof(ic_db.table_location_list));

                Translator.Register(Resources.AppResources.ResourceManager);

                // The default is the current year at the moment this runs, so a later run
                // registers a later year.
                CoreRun.Register_Default("Selected_Year", DateTime.Now.Year);
                CoreRun.Register_Default("Location_Sort_Key", "Location_Name");
                CoreRun.Register_Default("Location_Sorting", "ASC");
                CoreRun.Register_Default("Location_GPS_Latitude", 0.0);
                CoreRun.Register_Default("Location_GPS_Longitude", 0.0);
                CoreRun.Register_Default("Location_GPS_Name", "");
                CoreRun.Register_Default("Notification_Location_GPS_SunMoon", false);
                // Same "HH:mm" text form that
                // App_Cache_Data_Notification_Hour_Location_GPS_SunMoon parses, so "08:00" reads
                // back as a TimeSpan of 8 hours.
                CoreRun.Register_Default("Notification_Hour_Location_GPS_SunMoon", "08:00");
                // DateTime.MinValue compares earlier than any other DateTime value.
                CoreRun.Register_Default("Notification_Location_GPS_SunMoon_Last_Sync_DateTime", DateTime.MinValue);
            }
            catch (Exception ex)
            {
                // An exception here leaves every registration after the failing step undone for
                // this run.
                CoreExceptionHandler.SentryException(ex, true);
            }
        }
    }
}
