/*
 * Runs the app's home page through the AndroidHost phone and checks what it shows: sun and moon
 * times for Berlin and for a chosen place, stepping the working day with the day controls and
 * swipes, switching to the phone's time zone, reading the GPS position on request, and the map
 * page's shared page model. Each test starts with Phone.Fresh() and returns at once when it gives
 * true. Expected sun times allow three minutes either way. Moon times are computed in the test
 * with MoonCalc and compared exactly.
 */
using System;
using System.Linq;
using AndroidHost;
using VELLELIA.ic_pagemodel;
using Xunit;

namespace VELLELIA.Tests
{
    public class Home_Page_Tests
    {
        static readonly DateTime Midsummer = new DateTime(2026, 6, 21);

        /// <summary>
        /// Passes when the shown time is within three minutes of the expected one, on either side
        /// and inclusive: expected 04:43 passes with 04:46 shown and fails with 04:47. The message
        /// carries both times.
        /// </summary>
        static void Near(TimeSpan expected, TimeSpan shown, string what) =>
            Assert.True(Math.Abs((expected - shown).TotalMinutes) <= 3, what + ": expected about " + expected + ", shown " + shown);

        [Fact]
        public void Shows_Sun_And_Moon_Of_The_Working_Date_In_The_Place_Local_Time()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();

            Phone.Set_Date(Midsummer);

            Near(new TimeSpan(4, 43, 0), Phone.Time_After("Sunrise"), "Berlin sunrise, summer time");
            Near(new TimeSpan(21, 33, 0), Phone.Time_After("Sunset"), "Berlin sunset");
            // 21:33 minus 04:43 is 16:50. Unlike the sun times, the day length is compared as
            // exact text.
            Assert.Equal("16:50", Phone.After("Day length"));
            var moon = SunCalcNet.MoonCalc.GetMoonPhase(Midsummer, 52.52, 13.40);
            // Two hours are added for Berlin summer time (UTC+2), and the result is formatted as a
            // short time with Phone.English. When the moon does not rise that day, the expected
            // text is the next label, Moonset, which Phone.After then reaches. The moonset check
            // works the same way, with Phase.
            Assert.Equal(moon.Rise?.AddHours(2).ToString("t", Phone.English) ?? "Moonset", Phone.After("Moonrise"));
            Assert.Equal(moon.Set?.AddHours(2).ToString("t", Phone.English) ?? "Phase", Phone.After("Moonset"));
            // The phase is taken from ic_class.Moon for the working date, marked UTC, on the
            // northern hemisphere. The page must show its name and its picture, which appears in
            // Phone.Shows() as "(image …)".
            var phase = ic_class.Moon.Calculate(DateTime.SpecifyKind(Midsummer, DateTimeKind.Utc), ic_class.Earth.Hemispheres.Northern);
            Assert.Equal(phase.Name, Phone.After("Phase"));
            Assert.Contains("(image " + phase.Graphic + ")", Phone.Shows());

            // With only Berlin known, the chooser is not on the page. It is tapped only after a
            // saved place exists.
            Assert.DoesNotContain("Choose a location", Phone.Shows());
            Phone.Add_Place("Sydney", "-33.87", "151.21", "Harbour");
            Phone.Tap("Choose a location");
            Phone.Tap("Sydney");
            // Sydney's notice, Harbour, is the sign that its data has loaded. The working date
            // stays the same day, and the times are in Sydney's winter time, UTC+10.
            Phone.Wait(() => Phone.Shows().Contains("Harbour"), "Sydney with its notice");
            Assert.Contains("Sun, 21 Jun 2026", Phone.Shows());
            Near(new TimeSpan(7, 0, 0), Phone.Time_After("Sunrise"), "Sydney sunrise");
            Near(new TimeSpan(16, 54, 0), Phone.Time_After("Sunset"), "Sydney sunset");
            // Choosing from the list leaves no modal page open.
            Assert.Empty(Screen.Top_Page.Navigation.ModalStack);

            // A change of the list keeps the place shown, with its working date.
            Phone.Add_Place("Oslo", "59.91", "10.75");
            Assert.Contains("Harbour", Phone.Shows());
            Assert.Contains("Sun, 21 Jun 2026", Phone.Shows());
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Without_A_Position_Or_A_Place_It_Says_So()
        {
            // With gps set to null there is no position. Without a saved place, the page shows No
            // location and no chooser.
            if (Phone.Fresh(gps: null)) return;
            Phone.Start();

            Assert.Contains("No location", Phone.Shows());
            Assert.DoesNotContain("Choose a location", Phone.Shows());
            Phone.No_Exception_Reported();
        }

        /// <summary>
        /// Casts the top page to pageMain, so it throws InvalidCastException when another page is
        /// on top. The picker is found by its name.
        /// </summary>
        static Xamarin.Forms.DatePicker Picker() => (Xamarin.Forms.DatePicker)((ic_page.pageMain)Screen.Top_Page).FindByName("Location_Datetime_Work_Picker");

        [Fact]
        public void Day_Controls_And_Swipes_Step_One_Day_And_Every_Text_Follows()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();
            Phone.Set_Date(Midsummer);
            // Kept to show that going forward and back to the same day gives the very same sunset
            // text, not just a nearby one.
            TimeSpan sunset_21 = Phone.Time_After("Sunset");

            // fas-forward and a left swipe each move one day on; fas-backward and a right swipe
            // each move one day back. The picker's date follows the taps.
            Phone.Tap("fas-forward");
            Phone.Wait(() => Phone.Shows().Contains("Mon, 22 Jun 2026"), "the next day");
            Assert.Equal(new DateTime(2026, 6, 22), Picker().Date);
            Screen.Swipe("left");
            Phone.Wait(() => Phone.Shows().Contains("Tue, 23 Jun 2026"), "a left swipe to the next day");
            Screen.Swipe("right");
            Phone.Wait(() => Phone.Shows().Contains("Mon, 22 Jun 2026"), "a right swipe to the day before");
            Phone.Tap("fas-backward");
            Phone.Wait(() => Phone.Shows().Contains("Sun, 21 Jun 2026"), "the day before");
            Assert.Equal(Midsummer, Picker().Date);
            Assert.Equal(sunset_21, Phone.Time_After("Sunset"));

            // Berlin has no moonset on 17 Dec 2026, whichever day it is reached from.
            foreach (var (from, control) in new[] { (new DateTime(2026, 12, 16), "fas-forward"), (new DateTime(2026, 12, 18), "fas-backward") })
            {
                // Before the step, the starting day must show a moonset time. So the later Phase
                // check proves the text was recomputed for the day reached, not kept from the day
                // left.
                Phone.Set_Date(from);
                Assert.NotEqual("Phase", Phone.After("Moonset"));
                Phone.Tap(control);
                Phone.Wait(() => Phone.Shows().Contains("Thu, 17 Dec 2026"), "17 Dec from " + from.Day);
                Assert.Equal("Phase", Phone.After("Moonset"));
            }
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Phone_Timezone_Switches_The_Times_To_The_Phone_Zone_And_Back()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();
            Phone.Set_Date(Midsummer);
            TimeSpan berlin = Phone.Time_After("Sunrise");
            // The page names the phone zone's display name even while it shows Berlin times.
            Assert.Contains(TimeZoneInfo.Local.DisplayName, Phone.Shows());

            Phone.Tap("Use phone timezone");
            Phone.Wait(() => Phone.Shows().Contains("[x]"), "the box ticked");
            TimeSpan phone_zone = TimeZoneInfo.Local.GetUtcOffset(Midsummer);
            // Phone-zone time is Berlin time minus 2 h of summer offset plus the phone's offset on
            // that date. For example, with the phone on UTC, 04:43 becomes 02:43.
            Near(berlin - TimeSpan.FromHours(2) + phone_zone, Phone.Time_After("Sunrise"), "sunrise in the phone's zone");

            Phone.Tap("Use phone timezone");
            Phone.Wait(() => Phone.Shows().Contains("[ ]"), "the box cleared");
            // Clearing the box gives back exactly the Berlin time.
            Assert.Equal(berlin, Phone.Time_After("Sunrise"));

            // Lagos has Berlin's base offset and no summer time, so its times are an hour earlier.
            Phone.In_Zone("Africa/Lagos", () =>
            {
                // The box was cleared above, so this tap ticks it again under the Lagos zone.
                Phone.Tap("Use phone timezone");
                Phone.Wait(() => Phone.Shows().Contains("[x]"), "the box ticked in Lagos");
                Assert.Equal(berlin - TimeSpan.FromHours(1), Phone.Time_After("Sunrise"));
            });
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Refresh_Position_Asks_Reads_The_Gps_And_Puts_The_Current_Location_First()
        {
            // The GPS gives a New York position, and the gazetteer's nearest city names the
            // current location.
            if (Phone.Fresh(gps: "40.71,-74.01")) return;
            // With VELLELIA_PERMISSION at denied, the first tap must add no current location
            // within a second.
            Environment.SetEnvironmentVariable("VELLELIA_PERMISSION", "denied");
            Phone.Start();
            Phone.Add_Place("Paris", "48.85", "2.35");
            Phone.Wait(() => Phone.Shows().Contains("Paris"), "the place shown");

            Phone.Tap("fas-location-arrow");
            Assert.False(Screen.Wait_Until(() => Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC.Count > 1, 1000));

            // Turning on the GPS sun-and-moon reminder leads to a sync. Its timestamp must move
            // off MinValue even without a current location, and no reminder is posted.
            CoreWSM.CoreRun.Save("Notification_Location_GPS_SunMoon", true);
            Phone.Wait(() => CoreWSM.CoreRun.Get<DateTime>("Notification_Location_GPS_SunMoon_Last_Sync_DateTime") > DateTime.MinValue, "a resync without a current location");
            Assert.Empty(Screen.Notifications());
            Environment.SetEnvironmentVariable("VELLELIA_PERMISSION", null);
            Phone.Tap("fas-location-arrow");
            // Once allowed, the tap puts the current location at index 0 with Location_ID 0, ahead
            // of Paris. Paris stays the place shown.
            Phone.Wait(() => Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC.Count == 2, "the current location in the list");
            var list = Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC;
            Assert.Equal(0, list[0].Location_ID);
            Assert.Equal("New York", list[0].Location_Name);
            Assert.Contains("Paris", Phone.Shows());
            // The reminders are rescheduled for New York: at least six, the first one starting
            // with "New York Tomorrow".
            Phone.Wait(() => Screen.Notifications().Count >= 6, "the reminders rescheduled for New York");
            Assert.StartsWith("New York Tomorrow", Screen.Notifications()[0].Description);
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Only_The_Very_First_Start_Reads_The_Position_By_Itself()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();

            // Second_Start is handed over by name and runs after the app starts again. It has no
            // Fact attribute, so it is not a test on its own.
            Phone.Restart(nameof(Second_Start));
        }

        void Second_Start()
        {
            // The GPS now points at Sydney. The new start must keep the saved Berlin position and
            // not bring in Sydney within 1.5 s; only the location tap does.
            Environment.SetEnvironmentVariable("VELLELIA_GPS", "-33.87,151.21");
            Phone.Start();
            // Position is shown as "latitude/longitude", and 13.40 appears as 13.4.
            Phone.Wait(() => Phone.After("Position") == "52.52/13.4", "the saved position");
            Assert.Contains("Berlin", Phone.Shows());
            Assert.False(Screen.Wait_Until(() => Phone.Shows().Contains("Sydney"), 1500));
            Phone.Tap("fas-location-arrow");
            Phone.Wait(() => Phone.Shows().Contains("Sydney"), "the current location after the tap");
        }

        [Fact]
        public void Location_Map_Page_Shows_The_Saved_Places_Like_The_Location_Page()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            Phone.Add_Place("Rome", "41.9", "12.5");

            // A new map page must bind to the very same Location page model, so it sees Rome in
            // Location_List_Sorted_List exactly once.
            var map = new ic_page.pageLocationMap();
            Assert.Same(Pagemodel_Holder.Pagemodel_Location_Instance, map.BindingContext);
            Assert.Single(Pagemodel_Holder.Pagemodel_Location_Instance.Location_List_Sorted_List, row => row.Location_Name == "Rome");
            Phone.No_Exception_Reported();
        }
    }
}
