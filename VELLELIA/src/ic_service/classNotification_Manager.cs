/*
 * Schedules local notifications with sun and moon times for the current location.
 * Check_All_Notification runs a background check: when the sun/moon setting is on and
 * CoreClock.checkDaysDiffs reports the stored last-sync time is seven days old, it asks the core
 * notification manager to resync that type. Create_Type_Notification sends one notification for
 * each day of a given interval. Each one holds the next day's sun and moon data for the location
 * row with ID 0, joined into one message. Its delivery time is offset by the configured
 * notification hour. Settings come from CoreRun, and locations from the shared global page model.
 */
using CoreWSM.viewmodel;
using CoreWSM.config;
using CoreWSM.debug;
using CoreWSM.helper;
using System;
using System.Collections.Generic;
using System.Linq;
using VELLELIA.ic_viewmodel;
using System.Threading.Tasks;
using CoreWSM;
using System.Globalization;
using CoreWSM.manager;
using VELLELIA.ic_pagemodel;

namespace VELLELIA.ic_service
{
    class classNotification_Manager : CoreWSM.interfaces.INotification_Manager
    {
        public void Check_All_Notification()
        {
            CoreLog.debug("classNotification_Manager Check_All_Notification start");

            try
            {
                // Task.Run is not awaited, so the method returns at once. The inner try/catch
                // reports errors from the check itself; the outer one only sees a failure to start
                // the task.
                Task.Run(async () => // <- marked async
                {
                    try
                    {

                        // With the setting off, nothing is resynced and nothing is cleared here.
                        if (CoreRun.Get<bool>("Notification_Location_GPS_SunMoon"))
                        {
                            // Resync the notifications if the last sync is older than 7 days
                            if (CoreClock.checkDaysDiffs(CoreRun.Get<DateTime>("Notification_Location_GPS_SunMoon_Last_Sync_DateTime"), CoreClockFormat.Date, 7))
                            {
                                CoreNotification_Manager.Resync_Type_Notification("Location_GPS_SunMoon");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CoreExceptionHandler.SentryException(ex, true);
                    }
                });
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }


        }

        /// <summary>
        /// Sends nothing for any type other than "Location_GPS_SunMoon", or when the setting is
        /// off, the location list is empty or no row has Location_ID 0. An exception from parsing,
        /// a lookup or a send is reported and ends the loop, so the remaining days of the interval
        /// are skipped.
        /// </summary>
        public void Create_Type_Notification(string Notification_Type_In, viewmodelCoreNotification_Interval CoreNotification_Interval_In)
        {
            CoreLog.debug("classNotification_Manager Create_Type_Notification " + Notification_Type_In + " start");

            // The hour setting is parsed for every type, before the type check. ":00" is appended
            // for seconds, so "07:30" becomes 07:30:00, which gives 27000 seconds. A value that
            // cannot be parsed throws here, before any notification is built.
            try
            {

                // create time
                double Notification_Time_Seconds_Add = Math.Round(TimeSpan.Parse(CoreRun.Get<string>("Notification_Hour_Location_GPS_SunMoon") + ":00").TotalSeconds, 0);
                CoreLog.debug("classNotification_Manager add seconds " + Notification_Time_Seconds_Add.ToString());


                // Sun and moon notification
                if (Notification_Type_In == "Location_GPS_SunMoon")
                {
                    if (CoreRun.Get<bool>("Notification_Location_GPS_SunMoon"))
                    {
                        CoreLog.debug("SyncNotification Resync add SunMoon");

                        // add Notification
                        CoreLog.debug("SyncNotification Resync add SunMoon to notification list");

                        if (Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC.Count > 0)
                        {
                            // If several rows have Location_ID 0, the first one supplies the name
                            // and the sun and moon data.
                            viewmodelLocation_List_Row current_Location = Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC.FirstOrDefault(x => x.Location_ID == 0);

                            if (current_Location != null)
                            {
                                // EachInterval with "1D" steps through the interval day by day.
                                // The notification is scheduled on each step's day, but its text
                                // describes the following day.
                                foreach (DateTime Interval_DateTime in CoreClock.EachInterval("1D", CoreNotification_Interval_In.Interval_Start_DateTime, CoreNotification_Interval_In.Interval_End_DateTime))
                                {
                                    // The returned keys are optional. Each block below adds a
                                    // label, the value and a "/" separator only when its key is
                                    // present, so absent values are simply left out of the
                                    // message.
                                    Dictionary<string, object> tmp_sunAndMoonForLocation = current_Location.SunAndMoonFor(DateTimeExtension.StartOfTheDay(Interval_DateTime.AddDays(1)));

                                    List<string> Notification_Text_List = new List<string>();
                                    Notification_Text_List.Add(current_Location.Location_Name_Text);
                                    Notification_Text_List.Add(Translator.Instance["Tomorrow"] + ":");

                                    if (tmp_sunAndMoonForLocation.ContainsKey("SunTimes_Start_Sunrise"))
                                    {
                                        Notification_Text_List.Add(Translator.Instance["Sunrise"] + ":");
                                        Notification_Text_List.Add(CoreClock.getTimeShort((DateTime)tmp_sunAndMoonForLocation["SunTimes_Start_Sunrise"]));
                                        Notification_Text_List.Add("/");
                                    }

                                    if (tmp_sunAndMoonForLocation.ContainsKey("SunTimes_Start_Sunset"))
                                    {
                                        Notification_Text_List.Add(Translator.Instance["Sunset"] + ":");
                                        Notification_Text_List.Add(CoreClock.getTimeShort((DateTime)tmp_sunAndMoonForLocation["SunTimes_Start_Sunset"]));
                                        Notification_Text_List.Add("/");
                                    }

                                    // The daylight duration in ticks becomes a DateTime counted
                                    // from year 1, so its time of day prints as hours and minutes.
                                    // For example, 10 h 15 min of daylight prints as 10:15.
                                    if (tmp_sunAndMoonForLocation.ContainsKey("Sunlight_Duration_Ticks"))
                                    {
                                        Notification_Text_List.Add(Translator.Instance["Day_Length"] + ":");
                                        Notification_Text_List.Add(CoreClock.getTimeShort(new DateTime((Int64)tmp_sunAndMoonForLocation["Sunlight_Duration_Ticks"]), CoreClockFormat.Time_Short, new CultureInfo("DE"))); // we need this to have hh/mm format
                                        Notification_Text_List.Add("/");
                                    }

                                    if (tmp_sunAndMoonForLocation.ContainsKey("Location_MoonTimes_Phase"))
                                    {
                                        Notification_Text_List.Add(Translator.Instance["Moon_Phase"] + ":");
                                        Notification_Text_List.Add((string)tmp_sunAndMoonForLocation["Location_MoonTimes_Phase"]);
                                        Notification_Text_List.Add("/");
                                    }

                                    // remove last "/"
                                    Notification_Text_List.RemoveAt(Notification_Text_List.Count - 1);

                                    // The trailing "/" has now been removed. If none of the four
                                    // keys was present, the removal took the "Tomorrow:" label
                                    // instead, leaving just the location name as the message.
                                    CoreLog.debug("classNotification_Manager Resync add SunMoon to notification list " + Interval_DateTime.ToString());

                                    //Time of Notification add Time in seconds
                                    DateTime Notification_Time_Local = Interval_DateTime.AddSeconds(Notification_Time_Seconds_Add);

                                    // The delivery time is the step's day plus the offset. For a
                                    // step at 00:00 and an offset of 27000 seconds, it fires at
                                    // 07:30 that day about the next day's times.
                                    CoreLog.debug("classNotification_Manager Resync add SunMoon notification in " + Notification_Time_Local.ToString());

                                    // send notification to manger (or store)
                                    CoreNotification.Send(new NotificationWSM()
                                    {
                                        Channel_ID = CorePushConfig.Notification_ID_Global,
                                        Title = Translator.Instance["App_Name"],
                                        Message = String.Join(" ", Notification_Text_List),
                                        Vibrate = CoreRun.Get<bool>("Notification_Vibrate"),
                                        Notify_DateTime_Local = Notification_Time_Local,
                                        Notification_Type = Notification_Type_In,
                                        Notification_Interval = CoreNotification_Interval_In.Interval_In
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }

        }
    }
}
