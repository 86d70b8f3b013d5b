/*
 * Builds one display row for a saved or GPS-derived location. The row holds the location's
 * coordinates and notes and computes sunrise, sunset, moonrise, moonset, day length and moon phase
 * for a working date. Setting Location_Datetime_Work runs SunAndMoonWork, which calls
 * SunAndMoonFor and copies the returned dictionary into the row's properties; the *_Text
 * properties then format those values for binding. The time zone is found lazily from the
 * coordinates the first time Location_Base_OffSet is read. That same read fills the zone info and
 * summer-time flag, which SunAndMoonFor and viewmodelSunMoon_List_Row read after it. Both
 * constructors set the coordinates before the working date, so the calculation sees them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

using Xamarin.Forms;

using Xamarin.Essentials;

using CoreWSM;
using CoreWSM.debug;

using VELLELIA.ic_db;


namespace VELLELIA.ic_viewmodel
{
    /// <summary>
    /// Class view model op Location List Row
    /// </summary>
    public class viewmodelLocation_List_Row
    {
        /// <summary>
        /// table data holder
        /// </summary>
        public table_location_list table_Location_To_Edit_Data;

        /// <summary>
        /// private field timezone
        /// </summary>
        private TimeZoneInfo _Location_Time_Zone_Info;

        /// <summary>
        /// private field Location_SupportsDaylightSavingTime
        /// </summary>
        private bool _Location_Supports_Daylight_Saving_Time;

        /// <summary>
        /// private field hour basis offset
        /// </summary>
        private double _Location_Base_OffSet_Hours;

        /// <summary>
        /// private field basis offset
        /// </summary>
        private double _Location_Base_OffSet;

        /// <summary>
        /// Property Table_Location_To_Edit_Data
        /// </summary>
        public table_location_list Table_Location_To_Edit_Data
        {
            get
            {
                // The record is loaded at most once: after a successful load, or after a record is
                // passed through the setter, the cached object is returned without a query.
                if (table_Location_To_Edit_Data == null)
                {
                    // Rows built from coordinates by the second constructor leave Location_ID at
                    // 0, so for them no query runs and the getter returns null.
                    if (Location_ID > 0)
                    {
                        // Location_ID is bound to the ? placeholder as a parameter, and the first
                        // element of the result list becomes the cached record.
                        table_Location_To_Edit_Data = CoreDB.Query<table_location_list>("select * from location_list where Location_ID=? limit 1", Location_ID)[0];
                    }
                }
                return table_Location_To_Edit_Data;
            }
            // Assigning here replaces the cache, so later reads return this record even if its ID
            // differs from Location_ID.
            set => table_Location_To_Edit_Data = value;
        }

        /// <summary>
        /// Property Location_ID
        /// </summary>
        public int Location_ID { get; set; }

        /// <summary>
        /// Property Location_Name_Text
        /// </summary>
        public string Location_Name_Text
        {
            get
            {
                return Location_Name;
            }
        }

        /// <summary>
        /// Property Location_Name
        /// </summary>
        public string Location_Name { get; set; }

        /// <summary>
        /// Property Location_Latitude
        /// </summary>
        public double Location_Latitude { get; set; }

        /// <summary>
        /// Property Location_Longitude
        /// </summary>
        public double Location_Longitude { get; set; }

        /// <summary>
        /// Property Location_Latitude_Longitude_Text kombi
        /// </summary>
        public string Location_Latitude_Longitude_Text
        {
            get
            {
                // Each coordinate is formatted with the current culture, so 48.1 and 11.5 give
                // "48.1/11.5" in an English culture and "48,1/11,5" in a German one.
                return Location_Latitude.ToString() + "/" + Location_Longitude.ToString();
            }
        }

        /// <summary>
        /// Property Location_Notice
        /// </summary>
        public string Location_Notice { get; set; }

        /// <summary>
        /// Property Location_Notice_Visible
        /// </summary>
        public bool Location_Notice_Visible
        {
            get
            {
                // Null, empty and whitespace-only notices all count as absent, so the notice line
                // shows only when it holds visible text.
                if (!string.IsNullOrWhiteSpace(Location_Notice))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Property Location_Insert_DateTime
        /// </summary>
        public System.DateTime Location_Insert_DateTime { get; set; }

        /// <summary>
        /// Property Location_Insert_DateTime_Text
        /// </summary>
        public string Location_Insert_DateTime_Text
        {
            get
            {
                return CoreClock.getDate(Location_Insert_DateTime, CoreClockFormat.DateTallWithTime);
            }
        }
        /// <summary>
        /// Property Location_Insert_Date_Local_Nice the location insert time zo device time zone
        /// </summary>
        public string Location_Insert_Date_Local_Nice { get; set; }

        /// <summary>
        /// Property Location_Last_Update_DateTime
        /// </summary>
        public System.DateTime Location_Last_Update_DateTime { get; set; }

        /// <summary>
        /// Property Location_By_Geo
        /// </summary>
        public bool Location_By_Geo { get; set; }

        /// <summary>
        /// Property SunTimes_Start_Sunrise
        /// </summary>
        public System.DateTime SunTimes_Start_Sunrise { get; set; }

        /// <summary>
        /// Property Location_Sunrise_Text
        /// </summary>
        public string Location_Sunrise_Text
        {
            get
            {
                // Holds the sunrise with the offset from SunAndMoonFor already added; a day
                // without a sunrise leaves it at DateTime's default value.
                return CoreClock.getTimeShort(SunTimes_Start_Sunrise, CoreClockFormat.DateTallWithTime);
            }
        }

        /// <summary>
        /// Property SunTimes_Start_Sunset
        /// </summary>
        public System.DateTime SunTimes_Start_Sunset { get; set; }

        /// <summary>
        /// Property Location_Sunset_Text
        /// </summary>
        public string Location_Sunset_Text
        {
            get
            {
                return CoreClock.getTimeShort(SunTimes_Start_Sunset, CoreClockFormat.DateTallWithTime);
            }
        }

        /// <summary>
        /// Property Sunlight_Duration_Ticks
        /// </summary>
        public long Sunlight_Duration_Ticks { get; set; }

        /// <summary>
        /// Property Location_SunlightDuration_Text
        /// </summary>
        public string Location_SunlightDuration_Text
        {
            get
            {
                // The tick count becomes a DateTime counted from midnight of 1 January of year 1,
                // so its time of day equals the duration; 13.5 hours of daylight give a time of
                // 13:30. A day without both sun events keeps 0 ticks, which is midnight.
                return CoreClock.getTimeShort(new System.DateTime(Sunlight_Duration_Ticks), CoreClockFormat.DateTallWithTime, new System.Globalization.CultureInfo("DE"));
            }
        }

        /// <summary>
        /// Property MoonTimes_Start_Moonrise
        /// </summary>
        public System.DateTime? MoonTimes_Start_Moonrise { get; set; }

        /// <summary>
        /// Property Location_Moonrise_Text
        /// </summary>
        public string Location_Moonrise_Text
        {
            get

            {
                // The pattern test is false for null, so a day without a moonrise yields an empty
                // string instead of a formatted time.
                if (MoonTimes_Start_Moonrise is DateTime)
                {
                    return CoreClock.getTimeShort((System.DateTime)MoonTimes_Start_Moonrise, CoreClockFormat.DateTallWithTime);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Property MoonTimes_Start_Moonset
        /// </summary>
        public System.DateTime? MoonTimes_Start_Moonset { get; set; }

        /// <summary>
        /// Property Location_Moonset_Text
        /// </summary>
        public string Location_Moonset_Text
        {
            get
            {
                // As with moonrise, a null moonset yields an empty string.
                if (MoonTimes_Start_Moonset is DateTime)
                {
                    return CoreClock.getTimeShort((System.DateTime)MoonTimes_Start_Moonset, CoreClockFormat.DateTallWithTime);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Property Moonlight_Duration_Ticks
        /// </summary>
        public long Moonlight_Duration_Ticks { get; set; }

        /// <summary>
        /// Property Location_MoonlightDuration_Text
        /// </summary>
        public string Location_MoonlightDuration_Text
        {
            get
            {
                // Same conversion as the sunlight duration: the ticks become a time of day counted
                // from year 1.
                return CoreClock.getTimeShort(new System.DateTime(Moonlight_Duration_Ticks), CoreClockFormat.DateTallWithTime, new System.Globalization.CultureInfo("DE"));
            }
        }

        /// <summary>
        /// Property Location_MoonTimes_Image
        /// </summary>
        public ImageSource Location_MoonTimes_Image { get; set; }

        /// <summary>
        /// Property Location_MoonTimes_Phase
        /// </summary>
        public string Location_MoonTimes_Phase { get; set; }

        /// <summary>
        /// private field Location_Datetime_Work
        /// </summary>
        private System.DateTime location_Datetime_Work { get; set; }

        /// <summary>
        /// Property Location_Datetime_Work with start sun & moon when set
        /// </summary>
        public System.DateTime Location_Datetime_Work
        {
            get
            {
                return location_Datetime_Work;
            }
            set
            {
                // The value is stored before the calculation because SunAndMoonWork reads it back
                // through this property's getter.
                location_Datetime_Work = value;
                // Every assignment, even of the same date, reruns the full sun and moon
                // calculation and overwrites the computed properties.
                SunAndMoonWork();
            }
        }

        /// <summary>
        /// Property Location_Datetime_Work_Text
        /// </summary>
        public string Location_Datetime_Work_Text
        {
            get
            {
                return CoreClock.getDate(Location_Datetime_Work, CoreClockFormat.DateShortAnglo);
            }
        }

        /// <summary>
        /// Property Location_Time_Zone_Info
        /// </summary>
        public TimeZoneInfo Location_Time_Zone_Info {
            get
            {
                // Stays null until Location_Base_OffSet has been read once, since only that getter
                // fills it.
                return _Location_Time_Zone_Info;
            }
        }

        /// <summary>
        /// Property Location_Supports_Daylight_Saving_Time
        /// </summary>
        public bool Location_Supports_Daylight_Saving_Time
        {
            get
            {
                // False until Location_Base_OffSet has run its lookup, so callers read the offset
                // first.
                return _Location_Supports_Daylight_Saving_Time;
            }
        }

        /// <summary>
        /// Property Location_Base_OffSet_Hours
        /// </summary>
        public double Location_Base_OffSet_Hours
        {
            get
            {
                // Filled by the same lazy lookup in Location_Base_OffSet; 0 before it runs.
                return _Location_Base_OffSet_Hours;
            }
         }

        /// <summary>
        /// Property Location_Base_OffSet if in fielt @_ wait
        /// </summary>
        public double Location_Base_OffSet
        {
            get
            {
                // Zero doubles as "not yet looked up", so for a zone whose base offset is UTC+0
                // the lookup runs again on every read.
                if (_Location_Base_OffSet == 0)
                {
                    // GeoTimeZone maps the latitude and longitude to a time zone id, which Result
                    // holds as a string.
                    string Timezone_Result = GeoTimeZone.TimeZoneLookup.GetTimeZone(Location_Latitude, Location_Longitude).Result;
                    CoreLog.debug("viewmodelLocation_List_Row Location_Base_OffSet Timezone location " + Timezone_Result);

                    /// https://docs.microsoft.com/en-us/xamarin/xamarin-forms/app-fundamentals/date-and-time#use-timezoneinfo-for-multiple-time-zones
                    /// https://en.wikipedia.org/wiki/List_of_tz_database_time_zones

                    _Location_Time_Zone_Info = TimeZoneInfo.FindSystemTimeZoneById(Timezone_Result);
                    // TotalHours keeps the half hour, so a +5:30 zone gives 5.5.
                    _Location_Base_OffSet_Hours = Location_Time_Zone_Info.BaseUtcOffset.TotalHours;
                    // The seconds value is what the sun and moon calculation adds to event times;
                    // for a +5:30 zone it is 19800.
                    _Location_Base_OffSet= Location_Time_Zone_Info.BaseUtcOffset.TotalSeconds;

                    CoreLog.debug("viewmodelLocation_List_Row Location_Base_OffSet BaseUtcOffset_Seconds hours " + Location_Time_Zone_Info.BaseUtcOffset.Hours.ToString() + " " + Location_Time_Zone_Info.SupportsDaylightSavingTime.ToString());
                    // Only whether the zone has summer time at all is kept here; whether a
                    // particular date falls in summer time is checked per date in SunAndMoonFor.
                    _Location_Supports_Daylight_Saving_Time = Location_Time_Zone_Info.SupportsDaylightSavingTime;
                }
                return _Location_Base_OffSet;
            }
        }

        /// <summary>
        /// Method SunAndMoonWork
        /// </summary>
        private void SunAndMoonWork()
        {
            CoreLog.debug("viewmodelLocation_List_Row SunAndMoonWork " + Location_Datetime_Work.ToString());
            // Any failure, including a bad cast out of the dictionary, is reported, and the
            // properties assigned before it keep their new values.
            try
            {
                // A key is missing when the day lacks the event, or the calculation threw part
                // way through. A sun or moon time the day lacks is then cleared.
                Dictionary<string, Object> SunMoon_Holder = SunAndMoonFor(Location_Datetime_Work);
                SunTimes_Start_Sunrise = SunMoon_Holder.ContainsKey("SunTimes_Start_Sunrise") ? (DateTime)SunMoon_Holder["SunTimes_Start_Sunrise"] : default(DateTime);
                SunTimes_Start_Sunset = SunMoon_Holder.ContainsKey("SunTimes_Start_Sunset") ? (DateTime)SunMoon_Holder["SunTimes_Start_Sunset"] : default(DateTime);
                // Without both sun events there is no duration key, and the duration falls back to
                // 0 ticks.
                Sunlight_Duration_Ticks = SunMoon_Holder.ContainsKey("Sunlight_Duration_Ticks") ? (long)SunMoon_Holder["Sunlight_Duration_Ticks"] : 0;
                // The cast to DateTime? keeps moon times nullable, so a missing key leaves null
                // and the text properties show an empty string.
                MoonTimes_Start_Moonrise = SunMoon_Holder.ContainsKey("MoonTimes_Start_Moonrise") ? (DateTime?)SunMoon_Holder["MoonTimes_Start_Moonrise"] : null;
                MoonTimes_Start_Moonset = SunMoon_Holder.ContainsKey("MoonTimes_Start_Moonset") ? (DateTime?)SunMoon_Holder["MoonTimes_Start_Moonset"] : null;
                // Unlike the times, image and phase are only overwritten when present, so a
                // calculation that fails before them leaves the previous image and phase in place.
                if (SunMoon_Holder.ContainsKey("Location_MoonTimes_Image")) { Location_MoonTimes_Image = (ImageSource)SunMoon_Holder["Location_MoonTimes_Image"]; }
                if (SunMoon_Holder.ContainsKey("Location_MoonTimes_Phase")) { Location_MoonTimes_Phase = (string)SunMoon_Holder["Location_MoonTimes_Phase"]; }
            }
            catch (Exception e)
            {
                CoreExceptionHandler.SentryException(e, true);
            }
        }

        /// <summary>
        /// Method SunAndMoonFor
        /// </summary>
        /// <param name="Location_Datetime_Now">date to calculate for</param>
        public Dictionary<string, Object> SunAndMoonFor(DateTime Location_Datetime_Now)
        {
            // The dictionary is created before the try so that whatever was added before an
            // exception is still returned.
            Dictionary<string, Object> SunMoon_Holder = new Dictionary<string, object>();
            CoreLog.debug("viewmodelLocation_List_Row SunAndMoonFor " + Location_Datetime_Now.ToString());
            try
            {
                // Reading Location_Base_OffSet first matters: it performs the lazy zone lookup
                // that fills the summer-time flag and zone info used on the next lines.
                double BaseUtcOffset_Seconds = Location_Base_OffSet;
                if (Location_Supports_Daylight_Saving_Time)
                {
                    /// is sommer winter zeit
                    if (Location_Time_Zone_Info.IsDaylightSavingTime(Location_Datetime_Now))
                    {
                        // A fixed hour is added on summer-time dates, so a +1 zone at 3600 s
                        // becomes 7200 s.
                        BaseUtcOffset_Seconds += 60 * 60;
                    }
                }
                CoreLog.debug("viewmodelLocation_List_Row SunAndMoon BaseUtcOffset_Seconds1 " + BaseUtcOffset_Seconds.ToString());
                /// einstellung gibt es die device timezone zu nehmen an stelle der loaction zone
                /// zb soffice App-Zeit statt soffice Ort-Zeit 
                if (VELLELIA.ic_pagemodel.Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone)
                {
                    /// nun device timezone
                    TimeZoneInfo Phone_Zone_Info = TimeZoneInfo.Local;
                    // The phone's offset that day, summer time included, is compared. For example,
                    // a location at +1 and a phone at +1 in summer time (2) gives a difference of 1.
                    double Hours_App = Phone_Zone_Info.BaseUtcOffset.TotalHours;
                    // When the location offset already equals the phone's offset on that date,
                    // nothing changes; for example, a +1 location in summer (7200 s) on a phone
                    // set to the same zone.
                    if (BaseUtcOffset_Seconds != Phone_Zone_Info.GetUtcOffset(Location_Datetime_Now).TotalSeconds)
                    {
                        if (Phone_Zone_Info.IsDaylightSavingTime(Location_Datetime_Now))
                        {
                            /// is sommer winter zait
                            Hours_App = Hours_App + 1;
                        }
                        /// device zone zu location zone
                        double Hours_Differenz = Math.Abs(BaseUtcOffset_Seconds / 3600 - Hours_App);
                        /// tausch örtlich zeit für app zeit
                        if (BaseUtcOffset_Seconds / 3600 > Hours_App)
                        {
                            // Both branches move the offset to exactly Hours_App hours. Example:
                            // location 7200 s (2 h), phone base -5 in summer gives Hours_App -4;
                            // the difference is 6 and 2 > -4, so 7200 - 21600 = -14400 s, that is
                            // -4 h.
                            BaseUtcOffset_Seconds -= Hours_Differenz * 60 * 60;
                        }
                        ///zusatz
                        else
                        {
                            // Example for this branch: location 2 h and phone 5.5 h without summer
                            // time give a difference of 3.5, so 7200 + 12600 = 19800 s, the
                            // phone's 5.5 h.
                            BaseUtcOffset_Seconds += Hours_Differenz * 60 * 60;
                        }
                        CoreLog.debug("viewmodelLocation_List_Row SunAndMoon Hours doifference location " + Location_Base_OffSet_Hours.ToString() + " local " + Hours_App.ToString() + " diff " + Hours_Differenz.ToString());
                    }

                }
                CoreLog.debug("viewmodelLocation_List_Row SunAndMoon BaseUtcOffset_Seconds2 " + BaseUtcOffset_Seconds.ToString());



                // SunCalcNet receives the unshifted date and the coordinates; only the returned
                // event times are shifted by the offset.
                List<SunCalcNet.Model.SunPhase> sunPhases = SunCalcNet.SunCalc.GetSunPhases(Location_Datetime_Now, Location_Latitude, Location_Longitude).ToList();

                foreach (var sunPhase in sunPhases)
                {
                    // Sunrise and Sunset are picked out by their phase name strings, and every
                    // other phase is ignored.
                    if (sunPhase.Name.Value == "Sunrise")
                    {
                        // The offset may be fractional or negative; AddSeconds takes both, so
                        // -14400 moves the time back four hours.
                        SunMoon_Holder.Add("SunTimes_Start_Sunrise", sunPhase.PhaseTime.AddSeconds(BaseUtcOffset_Seconds));
                    }
                    else if (sunPhase.Name.Value == "Sunset")
                    {
                        SunMoon_Holder.Add("SunTimes_Start_Sunset", sunPhase.PhaseTime.AddSeconds(BaseUtcOffset_Seconds));
                    }
                }
                // Only a day with both a sunrise and a sunset has a duration; at high latitudes
                // the sun may not rise or set that day.
                if (SunMoon_Holder.ContainsKey("SunTimes_Start_Sunrise") && SunMoon_Holder.ContainsKey("SunTimes_Start_Sunset"))
                    SunMoon_Holder.Add("Sunlight_Duration_Ticks", ((DateTime)SunMoon_Holder["SunTimes_Start_Sunset"]).Subtract((DateTime)SunMoon_Holder["SunTimes_Start_Sunrise"]).Ticks);

                // The moon calculation uses the same unshifted date; its Rise and Set are nullable
                // and each is stored only when present.
                SunCalcNet.Model.MoonPhase moonPhase = SunCalcNet.MoonCalc.GetMoonPhase(Location_Datetime_Now, Location_Latitude, Location_Longitude);
                if (moonPhase.Rise is DateTime)
                {
                    SunMoon_Holder.Add("MoonTimes_Start_Moonrise", ((System.DateTime)moonPhase.Rise).AddSeconds(BaseUtcOffset_Seconds));

                }
                if (moonPhase.Set is DateTime)
                {
                    SunMoon_Holder.Add("MoonTimes_Start_Moonset", ((System.DateTime)moonPhase.Set).AddSeconds(BaseUtcOffset_Seconds));
                }

                // The local date is re-tagged as UTC without conversion; the hemisphere follows
                // the latitude.
                VELLELIA.ic_class.Moon.PhaseResult Moon_Marker = VELLELIA.ic_class.Moon.Calculate(new System.DateTime(Location_Datetime_Now.Year, Location_Datetime_Now.Month, Location_Datetime_Now.Day, Location_Datetime_Now.Hour, Location_Datetime_Now.Minute, Location_Datetime_Now.Second, DateTimeKind.Utc), Location_Latitude < 0 ? VELLELIA.ic_class.Earth.Hemispheres.Southern : VELLELIA.ic_class.Earth.Hemispheres.Northern);
                CoreLog.debugJSON("viewmodelLocation_List_Row MoonMarker", Moon_Marker);
                // Graphic is used as an image file name and loaded through Xamarin.Forms' file
                // image source.
                SunMoon_Holder.Add("Location_MoonTimes_Image", ImageSource.FromFile(Moon_Marker.Graphic));
                // The name is stored as given, and SunAndMoonWork copies it into
                // Location_MoonTimes_Phase.
                SunMoon_Holder.Add("Location_MoonTimes_Phase", Moon_Marker.Name);

            }

            catch (Exception e)
            {
                // Errors are reported and not rethrown, so the caller receives the dictionary as
                // filled up to the failing step.
                CoreExceptionHandler.SentryException(e, true);
            }
            return SunMoon_Holder;
        }

        /// <summary>
        /// Constructor viewmodelLocation_List_Row
        /// </summary>
        /// <param name="Location_List_Data_In">data</param>
        public viewmodelLocation_List_Row(VELLELIA.ic_db.table_location_list Location_List_Data_In)
        {
            CoreLog.debug("viewmodelLocation_List_Row by table start 1");

            try
            {
                // Fields are copied from the database record, but the record itself is not stored,
                // so Table_Location_To_Edit_Data reloads it by this ID when first read.
                Location_ID = Location_List_Data_In.Location_ID;
                Location_Name = Location_List_Data_In.Location_Name;
                Location_Latitude = Location_List_Data_In.Location_Latitude;
                Location_Longitude = Location_List_Data_In.Location_Longitude;
                Location_Notice = Location_List_Data_In.Location_Notice;
                Location_Insert_DateTime = Location_List_Data_In.Location_Insert_DateTime;
                Location_Last_Update_DateTime = Location_List_Data_In.Location_Last_Update_DateTime;
                // Rows built from stored records are marked as not coming from geolocation.
                Location_By_Geo = false;

                // Set last because its setter starts the calculation that reads the coordinates
                // assigned above; the working date is the start of today from CoreClock.
                Location_Datetime_Work = DateTimeExtension.StartOfTheDay(CoreClock.DateTimeNow());
            }
            catch (Exception e)
            {
                // After an exception the row is still constructed, with only the fields assigned
                // before the failure set.
                CoreExceptionHandler.SentryException(e, true);
            }
            CoreLog.debug("viewmodelLocation_List_Row by table start fertig");
        }

        /// <summary>
        /// Constructor viewmodelLocationListRow
        /// </summary>
        /// <param name="Location_Name_In">Location name</param>
        public viewmodelLocation_List_Row(String Location_Name_In, double Default_Location_Latitude, double Default_Location_Longitude)
        {
            CoreLog.debug("viewmodelLocation_List_Row by LatLong start 1 " + Default_Location_Latitude.ToString() + " " + Default_Location_Longitude.ToString());

            try
            {
                // Location_ID is not assigned and stays 0, which marks a row that has no database
                // record.
                Location_Name = Location_Name_In;
                Location_Latitude = Default_Location_Latitude;
                Location_Longitude = Default_Location_Longitude;
                Location_Notice = "";
                // Both timestamps take the device's local time at construction.
                Location_Insert_DateTime = System.DateTime.Now;
                Location_Last_Update_DateTime = System.DateTime.Now;
                Location_By_Geo = true;

                // As in the other constructor, assigning the working date last triggers the sun
                // and moon calculation with the coordinates already in place.
                Location_Datetime_Work = DateTimeExtension.StartOfTheDay(CoreClock.DateTimeNow());
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Every catch reports the exception in the same way, so the separate types change
                // nothing in the result; the row remains constructed in each case.
                CoreExceptionHandler.SentryException(fnsEx, true);
            }
            catch (FeatureNotEnabledException fneEx)
            {
                CoreExceptionHandler.SentryException(fneEx, true);
            }
            catch (PermissionException pEx)
            {
                CoreExceptionHandler.SentryException(pEx, true);
            }
            catch (Exception e)
            {
                CoreExceptionHandler.SentryException(e, true);
            }
            CoreLog.debug("viewmodelLocation_List_Row by LatLong start fertig");
        }
    }
}
