/*
 * Drives the app through Phone and Screen and checks the yearly sun and moon lists in
 * Pagemodel_Global_Instance.SunMoon_List_OC. Each test returns early when Phone.Fresh() is true,
 * then starts the app and navigates by tapping labels. After each tap it waits until the list is
 * rebuilt before asserting. The stored Selected_Year, the location and the time zone decide which
 * rows are built. The last test checks the moon phase and moonrise calculations directly.
 */
using System;
using System.Linq;
using AndroidHost;
using VELLELIA.ic_pagemodel;
using VELLELIA.ic_viewmodel;
using Xunit;

namespace VELLELIA.Tests
{
    public class Year_List_Tests
    {
        /// <summary>
        /// Copies the list into a new array on every call, so a call after a Wait sees the rebuilt
        /// rows rather than an earlier snapshot.
        /// </summary>
        static viewmodelSunMoon_List_Row[] Rows() => Pagemodel_Holder.Pagemodel_Global_Instance.SunMoon_List_OC.ToArray();

        /// <summary>
        /// Formats the current date with Phone.English as the day name, day number and short month,
        /// the same form as the date column of a list row.
        /// </summary>
        static string Today => DateTime.Now.ToString("ddd, d MMM", Phone.English);

        [Fact]
        public void Sun_List_Has_A_Row_A_Day_With_Today_Highlighted_And_Scrolled_To()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();
            // Rebuilds today's row from the home page values, joined by the same " | " separator
            // the list uses.
            string home = Today + " | " + Phone.After("Sunrise") + " | " + Phone.After("Sunset") + " | " + Phone.After("Day length");

            Phone.Tap("Sun");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageSun_List, "the sun list");

            Assert.Contains(DateTime.Now.Year.ToString(), Phone.Shows());
            // One row per day of the selected year: 366 in a leap year, 365 otherwise.
            Assert.Equal(DateTime.IsLeapYear(DateTime.Now.Year) ? 366 : 365, Rows().Length);
            Assert.Equal(new DateTime(DateTime.Now.Year, 1, 1), Rows()[0].SunMoon_Datetime);
            // Single fails unless exactly one line carries the "> " today marker, and that line
            // must match the home page values.
            Assert.Equal("> " + home, Phone.Shows().Single(l => l.StartsWith("> ")));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Moon_List_From_The_Menu_Shows_Rise_Set_And_Phase_Image()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();
            Pagemodel_Main main = Pagemodel_Holder.Pagemodel_Main_Instance;
            string home = Today + " | " + main.Location_Moonrise_Text + " | " + main.Location_Moonset_Text;

            Screen.Menu();
            Phone.Tap("Moonrise and moonset");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageMoon_List, "the moon list");

            string today = Phone.Shows().Single(l => l.StartsWith("> "));
            // If a moon time is empty, "date |  | set" becomes "date | set", matching a row that
            // leaves the time out. StartsWith is used because the row continues with the phase
            // image.
            Assert.StartsWith("> " + home.Replace(" |  |", " |"), today);
            Assert.Matches(@"\(image mondphase_\d+\.png\)$", today);
            // On a day without moonrise the list leaves the time empty.
            viewmodelSunMoon_List_Row no_rise = Rows().First(r => SunCalcNet.MoonCalc.GetMoonPhase(r.SunMoon_Datetime, 52.52, 13.40).Rise == null);
            // Finds the first day with no moonrise at the Berlin coordinates, using the same
            // SunCalcNet call.
            Assert.Equal("", no_rise.SunMoon_Moonrise_Text);
            Assert.NotEqual("", no_rise.SunMoon_Moonset_Text);
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Year_Back_And_Forward_Change_The_Stored_Year_And_The_Rows()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();
            Phone.Tap("Sun");
            int year = DateTime.Now.Year;

            Phone.Tap("fas-backward");
            // Waits for both the year label and the first row, because either can update first.
            Phone.Wait(() => Phone.Shows().Contains((year - 1).ToString()) && Rows()[0].SunMoon_Datetime.Year == year - 1, "the year before");
            Assert.Equal(year - 1, CoreWSM.CoreRun.Get<int>("Selected_Year"));
            // A year other than the current one has no row for today, so nothing is marked.
            Assert.DoesNotContain(Phone.Shows(), l => l.StartsWith("> "));
            Assert.DoesNotContain(Rows(), r => r.SunMoon_Datetime_Is_Today);

            Phone.Tap("fas-forward");
            // Waits between the two forward taps so that the second tap starts from this year.
            Phone.Wait(() => CoreWSM.CoreRun.Get<int>("Selected_Year") == year, "this year again");
            Phone.Tap("fas-forward");
            Phone.Wait(() => Phone.Shows().Contains((year + 1).ToString()) && Rows()[0].SunMoon_Datetime.Year == year + 1, "the year after");
            Assert.Equal(year + 1, CoreWSM.CoreRun.Get<int>("Selected_Year"));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Another_Place_Or_The_Phone_Timezone_Rebuild_The_Rows()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();
            Phone.Add_Place("Sydney", "-33.87", "151.21");
            Phone.Tap("Sun");
            Phone.Wait(() => Rows().Length > 0, "the rows");
            // Index 171 is day 172 of the year, a summer day.
            viewmodelSunMoon_List_Row berlin = Rows()[171];

            Phone.Tap("Use phone timezone");
            // Waits until slot 171 holds a different row from the saved one.
            Phone.Wait(() => Rows()[171] != berlin, "the rows in the phone's zone");
            // Converts the Berlin sunrise to UTC by taking off two hours of summer time, then adds
            // the phone's offset for that day.
            Assert.Equal(berlin.SunMoon_Start_Sunrise.AddHours(-2) + TimeZoneInfo.Local.GetUtcOffset(berlin.SunMoon_Datetime), Rows()[171].SunMoon_Start_Sunrise);
            Phone.Tap("Use phone timezone");
            Phone.In_Zone("Africa/Lagos", () =>
            {
                Phone.Tap("Use phone timezone");
                // Lagos stays at UTC+1, so its sunrise reads one hour earlier than Berlin's at
                // UTC+2.
                Phone.Wait(() => Rows()[171].SunMoon_Start_Sunrise == berlin.SunMoon_Start_Sunrise.AddHours(-1), "the rows in Lagos time, an hour before Berlin's summer time");
            });

            // Sets the current location directly instead of through the UI; the rows must follow
            // that change.
            Pagemodel_Holder.Pagemodel_Global_Instance.Location_Now = Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC.Single(l => l.Location_Name == "Sydney");
            Phone.Wait(() => Rows()[171].SunMoon_Location.Location_Name == "Sydney", "the rows of Sydney");
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void A_Polar_Day_With_A_Sunrise_But_No_Sunset_Has_No_Day_Length()
        {
            if (Phone.Fresh("78.22,15.63")) return;
            Phone.Start();
            Phone.Wait(() => Phone.After("Position") == "78.22/15.63", "the current location");
            // Saved before the list opens, so the list is built for 2026, which has 365 days.
            CoreWSM.CoreRun.Save("Selected_Year", 2026);
            Phone.Tap("Sun");
            Phone.Wait(() => Rows().Length == 365, "the rows of 2026");

            // Index 107 is 31+28+31 = 90 days into the year plus 17 more, which is 18 April.
            viewmodelSunMoon_List_Row day = Rows()[107];
            Assert.Equal(new DateTime(2026, 4, 18), day.SunMoon_Datetime);
            Assert.Equal(default, day.SunMoon_Start_Sunset);
            // With no sunset the day length is shown as "00:00" rather than being computed from a
            // default time.
            Assert.Equal("00:00", day.SunMoon_SunlightDuration_Text);
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Moon_Phases_And_Moon_Times_Match_Published_Values()
        {
            if (Phone.Fresh()) return;
            Phone.Start();

            // Computes the phase name for a UTC hour of 2024 in the northern hemisphere.
            string Phase(int month, int day, int hour) => ic_class.Moon.Calculate(new DateTime(2024, month, day, hour, 0, 0, DateTimeKind.Utc), ic_class.Earth.Hemispheres.Northern).Name;
            Assert.Equal("New moon", Phase(1, 11, 12));
            Assert.Equal("Waxing crescent", Phase(1, 14, 12));
            Assert.Equal("First quarter", Phase(1, 18, 4));
            Assert.Equal("Full moon", Phase(1, 25, 18));
            Assert.Equal("Last quarter", Phase(2, 2, 23));
            // The full moon at this time maps to image number 14.
            Assert.Equal("mondphase_14.png", ic_class.Moon.Calculate(new DateTime(2024, 1, 25, 18, 0, 0, DateTimeKind.Utc), ic_class.Earth.Hemispheres.Northern).Graphic);

            // Berlin, 2024-01-25 (astronomy-engine): moonrise 14:57 UTC, moonset 07:32 UTC.
            var moon = SunCalcNet.MoonCalc.GetMoonPhase(new DateTime(2024, 1, 25), 52.52, 13.40);
            // Accepts five minutes either side of the expected times, here 14:52 to 15:02 for the
            // rise.
            Assert.InRange(moon.Rise.Value, new DateTime(2024, 1, 25, 14, 52, 0), new DateTime(2024, 1, 25, 15, 2, 0));
            Assert.InRange(moon.Set.Value, new DateTime(2024, 1, 25, 7, 27, 0), new DateTime(2024, 1, 25, 7, 37, 0));
        }
    }
}
