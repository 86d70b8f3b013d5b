using System;
using System.Globalization;
using Xunit;

namespace VELLELIA.Tests
{
    public class Start_Tests
    {
        [Fact]
        public void Launcher_Starts_The_App_On_The_Home_Page_With_The_Current_Location()
        {
            if (Phone.Fresh()) return;

            Phone.Start_In_Berlin();

            string[] shows = Phone.Shows();
            Assert.Equal("=== VELLELIA ===", shows[0]);
            Assert.Contains("Berlin", shows);
            Assert.Contains(DateTime.Now.ToString("ddd, d MMM yyyy", new CultureInfo("en")), shows);
            DateTime sunrise = DateTime.Parse(Phone.After("Sunrise"), new CultureInfo("en"));
            DateTime sunset = DateTime.Parse(Phone.After("Sunset"), new CultureInfo("en"));
            Assert.InRange(sunrise.Hour, 3, 9);
            Assert.InRange(sunset.Hour, 15, 22);
            TimeSpan day_length = TimeSpan.Parse(Phone.After("Day length"), CultureInfo.InvariantCulture);
            Assert.InRange((sunset - sunrise - day_length).TotalMinutes, -1, 1);
            Assert.IsType<VELLELIA.Droid.MainActivity>(Android.App.AndroidSystem.Top);
            Phone.No_Exception_Reported();
        }
    }
}
