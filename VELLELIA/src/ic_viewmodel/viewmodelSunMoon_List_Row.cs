/*
 * Builds one row of a day-by-day sun and moon list for a given date and location row. The
 * constructor stores the date and location and runs SunAndMoon once. That call fills sunrise,
 * sunset, moonrise, moonset, daylight length, moon image and phase, plus a background color that
 * marks today's row. The offset, summer-time flag and zone info come from the shared
 * viewmodelLocation_List_Row, whose Location_Base_OffSet getter must run before the other two are
 * read. Changing properties afterwards does not recompute anything.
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


namespace VELLELIA.ic_viewmodel
{
    /// <summary>
    /// Class view model of Sun Moon List Row
    /// </summary>
    public class viewmodelSunMoon_List_Row
    {
        /// <summary>
        /// Property SunMoon_Location
        /// </summary>
        public viewmodelLocation_List_Row SunMoon_Location { get; set; }

        /// <summary>
        /// Property SunMoon_Datetime
        /// </summary>
        public System.DateTime SunMoon_Datetime { get; set; }

        /// <summary>
        /// Property SunMoon_Datetime_Is_Today
        /// </summary>
        public bool SunMoon_Datetime_Is_Today { get; set; }

        /// <summary>
        /// Property SunMoon_Datetime_Text
        /// </summary>
        public string SunMoon_Datetime_Text
        {
            get
            {
                return CoreClock.getDateShort(SunMoon_Datetime, CoreClockFormat.DateTallWithTime);
            }
        }

        /// <summary>
        /// Property SunMoon_Start_Sunrise
        /// </summary>
        public System.DateTime SunMoon_Start_Sunrise { get; set; }

        /// <summary>
        /// Property Location_Sunrise_Text
        /// </summary>
        public string SunMoon_Sunrise_Text
        {
            get
            {
                // Holds the shifted sunrise, or DateTime's default when the day has no sunrise.
                return CoreClock.getTimeShort(SunMoon_Start_Sunrise, CoreClockFormat.DateTallWithTime);
            }
        }

        /// <summary>
        /// Property SunMoon_Start_Sunset
        /// </summary>
        public System.DateTime SunMoon_Start_Sunset { get; set; }

        /// <summary>
        /// Property Location_Sunset_Text
        /// </summary>
        public string SunMoon_Sunset_Text
        {
            get
            {
                return CoreClock.getTimeShort(SunMoon_Start_Sunset, CoreClockFormat.DateTallWithTime);
            }
        }

        /// <summary>
        /// Property SunMoon_Sunlight_Duration_Ticks
        /// </summary>
        public long SunMoon_Sunlight_Duration_Ticks { get; set; }

        /// <summary>
        /// Property Location_SunlightDuration_Text
        /// </summary>
        public string SunMoon_SunlightDuration_Text
        {
            get
            {
                // The ticks become a DateTime counted from year 1, so its time of day is the
                // daylight length; 0 ticks, kept on days without both sun events, shows as
                // midnight.
                return CoreClock.getTimeShort(new System.DateTime(SunMoon_Sunlight_Duration_Ticks), CoreClockFormat.DateTallWithTime, new System.Globalization.CultureInfo("DE"));
            }
        }

        /// <summary>
        /// Property SunMoon_Start_Moonrise
        /// </summary>
        public System.DateTime? SunMoon_Start_Moonrise { get; set; }

        /// <summary>
        /// Property Location_Moonrise_Text
        /// </summary>
        public string SunMoon_Moonrise_Text
        {
            get

            {
                // A null moonrise fails this pattern test and produces an empty string.
                if (SunMoon_Start_Moonrise is DateTime)
                {
                    return CoreClock.getTimeShort((System.DateTime)SunMoon_Start_Moonrise, CoreClockFormat.DateTallWithTime);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Property SunMoon_Start_Moonset
        /// </summary>
        public System.DateTime? SunMoon_Start_Moonset { get; set; }

        /// <summary>
        /// Property Location_Moonset_Text
        /// </summary>
        public string SunMoon_Moonset_Text
        {
            get
            {
                // A null moonset likewise produces an empty string.
                if (SunMoon_Start_Moonset is DateTime)
                {
                    return CoreClock.getTimeShort((System.DateTime)SunMoon_Start_Moonset, CoreClockFormat.DateTallWithTime);
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Property SunMoon_Moonlight_Duration_Ticks
        /// </summary>
        public long SunMoon_Moonlight_Duration_Ticks { get; set; }

        /// <summary>
        /// Property SunMoon_MoonlightDuration_Text
        /// </summary>
        public string SunMoon_MoonlightDuration_Text
        {
            get
            {
                return CoreClock.getTimeShort(new System.DateTime(SunMoon_Moonlight_Duration_Ticks), CoreClockFormat.DateTallWithTime, new System.Globalization.CultureInfo("DE"));
            }
        }

        /// <summary>
        /// Property SunMoon_MoonTimes_Image
        /// </summary>
        public ImageSource SunMoon_MoonTimes_Image { get; set; }

        /// <summary>
        /// Property SunMoon_MoonTimes_Phase
        /// </summary>
        public string SunMoon_MoonTimes_Phase { get; set; }

        /// <summary>
        /// Property SunMoon_BackgroundColor
        /// </summary>
        public Color SunMoon_BackgroundColor { get; set; }

        /// <summary>
        /// Constructor viewmodelSunMoon_List_Row
        /// </summary>
        /// <param name="Search_Datetime">date to calculate for</param>
        public viewmodelSunMoon_List_Row(DateTime Search_Datetime, viewmodelLocation_List_Row SunMoon_Location_In)
        {
            CoreLog.debug("viewmodelSunMoon_List_Row start 1");

            // Date and location are stored before SunAndMoon runs, since it reads both.
            SunMoon_Datetime = Search_Datetime;

            SunMoon_Location = SunMoon_Location_In;

            // This is the only calculation, so the values are fixed at construction; SunAndMoon
            // has no try/catch, so its exceptions reach whoever creates the row.
            SunAndMoon();

            CoreLog.debug("viewmodelSunMoon_List_Row start fertig");
        }

        /// <summary>
        /// Method SunAndMoon
        /// </summary>
        private void SunAndMoon()
        {
            // Reading Location_Base_OffSet first performs the location's lazy zone lookup, which
            // fills Location_Supports_Daylight_Saving_Time and Location_Time_Zone_Info used next.
            double BaseUtcOffset_Seconds = SunMoon_Location.Location_Base_OffSet;
            if (SunMoon_Location.Location_Supports_Daylight_Saving_Time)
            {
                /// is sommer winter zeit
                if (SunMoon_Location.Location_Time_Zone_Info.IsDaylightSavingTime(SunMoon_Datetime))
                {
                    // One fixed hour for summer time, so a +1 location on a summer date gives 7200
                    // s.
                    BaseUtcOffset_Seconds += 60 * 60;
                }
            }

            /// einstellung gibt es die device timezone zu nehmen an stelle der loaction zone
            /// zb soffice App-Zeit statt soffice Ort-Zeit 
            if (VELLELIA.ic_pagemodel.Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone)
            {
                /// nun device timezone
                TimeZoneInfo Phone_Zone_Info = TimeZoneInfo.Local;
                // Same phone-zone correction as in the location row. The phone's offset that day is
                // compared, and its summer time adds one hour.
                double Hours_App = Phone_Zone_Info.BaseUtcOffset.TotalHours;
                if (BaseUtcOffset_Seconds != Phone_Zone_Info.GetUtcOffset(SunMoon_Datetime).TotalSeconds)
                {
                    if (Phone_Zone_Info.IsDaylightSavingTime(SunMoon_Datetime))
                    {
                        /// is sommer winter zait
                        Hours_App = Hours_App + 1;
                    }
                    /// device zone zu location zone
                    double Hours_Differenz = Math.Abs(BaseUtcOffset_Seconds / 3600 - Hours_App);
                    /// tausch örtlich zeit für app zeit
                    if (BaseUtcOffset_Seconds / 3600 > Hours_App)
                    {
                        // Either branch ends at Hours_App hours. Here, a location at 2 h and a
                        // phone at -4 h give a difference of 6 and 7200 - 21600 = -14400 s.
                        BaseUtcOffset_Seconds -= Hours_Differenz * 60 * 60;
                    }
                    ///zusatz
                    else
                    {
                        // Example: a location at 2 h and a phone at 5.5 h give a difference of 3.5
                        // and 7200 + 12600 = 19800 s.
                        BaseUtcOffset_Seconds += Hours_Differenz * 60 * 60;
                    }
                    CoreLog.debug("viewmodelSunMoon_List_Row SunAndMoon Hours doifference location " + SunMoon_Location.Location_Base_OffSet_Hours.ToString() + " local " + Hours_App.ToString() + " diff " + Hours_Differenz.ToString());
                }

            }
            CoreLog.debug("viewmodelSunMoon_List_Row SunAndMoon BaseUtcOffset_Seconds2 " + BaseUtcOffset_Seconds.ToString());


            // SunCalcNet gets the unshifted date; only the returned event times get the offset.
            List<SunCalcNet.Model.SunPhase> sunPhases = SunCalcNet.SunCalc.GetSunPhases(SunMoon_Datetime, SunMoon_Location.Location_Latitude, SunMoon_Location.Location_Longitude).ToList();
            foreach (var sunPhase in sunPhases)
            {
                // Sunrise and Sunset are picked by phase name, and every other phase is ignored.
                if (sunPhase.Name.Value == "Sunrise")
                {
                    SunMoon_Start_Sunrise = sunPhase.PhaseTime.AddSeconds(BaseUtcOffset_Seconds);
                }
                else if (sunPhase.Name.Value == "Sunset")
                {
                    SunMoon_Start_Sunset = sunPhase.PhaseTime.AddSeconds(BaseUtcOffset_Seconds);
                }
            }
            // If the sun does not rise or set that day, the default DateTime stays in the unset
            // field and the day has no duration.
            if (SunMoon_Start_Sunrise != default(DateTime) && SunMoon_Start_Sunset != default(DateTime))
                SunMoon_Sunlight_Duration_Ticks = SunMoon_Start_Sunset.Subtract(SunMoon_Start_Sunrise).Ticks;

            SunCalcNet.Model.MoonPhase moonPhase = SunCalcNet.MoonCalc.GetMoonPhase(SunMoon_Datetime, SunMoon_Location.Location_Latitude, SunMoon_Location.Location_Longitude);
            // Moon times are set only when the library reports them, so events that do not happen
            // stay null.
            if (moonPhase.Rise is DateTime)
            {
                SunMoon_Start_Moonrise = ((System.DateTime)moonPhase.Rise).AddSeconds(BaseUtcOffset_Seconds);
            }
            if (moonPhase.Set is DateTime)
            {
                SunMoon_Start_Moonset = ((System.DateTime)moonPhase.Set).AddSeconds(BaseUtcOffset_Seconds);
            }

            // Unlike the location row, the date goes to Moon.Calculate unchanged; the hemisphere
            // follows the sign of the latitude, and a latitude of exactly 0 counts as northern.
            VELLELIA.ic_class.Moon.PhaseResult Moon_Marker = VELLELIA.ic_class.Moon.Calculate(SunMoon_Datetime, SunMoon_Location.Location_Latitude < 0 ? VELLELIA.ic_class.Earth.Hemispheres.Southern : VELLELIA.ic_class.Earth.Hemispheres.Northern);

            // Holds the translated names of four phases; a day whose phase name equals one of
            // these texts gets a debug line, which matches only if Moon_Marker.Name uses the same
            // translations.
            List<string> Moon_Phase_Sicher_Log = new List<string>() { CoreWSM.helper.Translator.Instance["Moon_Phase_Waxing_Crescent_Moon"], CoreWSM.helper.Translator.Instance["Moon_Phase_Full_Moon"], CoreWSM.helper.Translator.Instance["Moon_Phase_Waning_Moon"], CoreWSM.helper.Translator.Instance["Moon_Phase_New_Moon"] };
            if (Moon_Phase_Sicher_Log.Contains(Moon_Marker.Name))
            {
                CoreLog.debug("viewmodelSunMoon_List_Row MoonMarker " + Moon_Marker.Name + " " + CoreClock.getDateUS(SunMoon_Datetime, CoreClockFormat.DateTallWithTime));
            }
            // Graphic is used as the image file name.
            SunMoon_MoonTimes_Image = ImageSource.FromFile(Moon_Marker.Graphic);
            SunMoon_MoonTimes_Phase = Moon_Marker.Name;

            // Only the calendar dates are compared, so any time of day on today's date marks the
            // row as today.
            if (SunMoon_Datetime.Date == CoreClock.DateTimeNow(CoreClockFormat.DateTallWithTime).Date)
            {
                SunMoon_Datetime_Is_Today = true;
                // Today's row takes its color from the application resource colorStateDetails, and
                // every other row is transparent.
                SunMoon_BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["colorStateDetails"];
            }
            else
            {
                SunMoon_Datetime_Is_Today = false;
                SunMoon_BackgroundColor = Color.Transparent;
            }

        }
    }
}
