/*
 * Checks the first start from the launcher and how the Back key works through its stages. The
 * first test reads the home page for Berlin and checks sunrise, sunset and day length against each
 * other. The second test closes a modal layer, then pops a pushed page, then ends the app with
 * Back. It then reopens the app in the same process and checks that an unobserved task fault is
 * reported exactly once.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CoreWSM.debug;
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
            // The first rendered line is the app title.
            Assert.Equal("=== VELLELIA ===", shows[0]);
            Assert.Contains("Berlin", shows);
            Assert.Contains(DateTime.Now.ToString("ddd, d MMM yyyy", new CultureInfo("en")), shows);
            DateTime sunrise = DateTime.Parse(Phone.After("Sunrise"), new CultureInfo("en"));
            DateTime sunset = DateTime.Parse(Phone.After("Sunset"), new CultureInfo("en"));
            // The ranges are wide enough to cover Berlin's sunrise and sunset in any season.
            Assert.InRange(sunrise.Hour, 3, 9);
            Assert.InRange(sunset.Hour, 15, 22);
            // Day length is parsed as a TimeSpan with the invariant culture, for example 16:05.
            TimeSpan day_length = TimeSpan.Parse(Phone.After("Day length"), CultureInfo.InvariantCulture);
            // Sunset minus sunrise must match the shown day length within a minute, which allows
            // for rounding to whole minutes on screen.
            Assert.InRange((sunset - sunrise - day_length).TotalMinutes, -1, 1);
            Assert.IsType<VELLELIA.Droid.MainActivity>(Android.App.AndroidSystem.Top);
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Back_Closes_The_Layer_Then_Pops_The_Page_And_On_The_Home_Page_Ends_The_App()
        {
            if (Phone.Fresh()) return;
            Phone.Start_In_Berlin();
            Phone.Add_Place("Sydney", "-33.87", "151.21");
            var navigation = Xamarin.Forms.Application.Current.MainPage.Navigation;

            // Choose a location opens a modal layer; the first Back closes it and leaves the home
            // page on top.
            Phone.Tap("Choose a location");
            Phone.Wait(() => navigation.ModalStack.Count == 1, "the layer");
            Android.App.AndroidSystem.Back();
            Phone.Wait(() => navigation.ModalStack.Count == 0, "the layer to close");
            Assert.IsType<VELLELIA.ic_page.pageMain>(AndroidHost.Screen.Top_Page);

            AndroidHost.Screen.Menu();
            Phone.Tap("Locations");
            Phone.Wait(() => AndroidHost.Screen.Top_Page is VELLELIA.ic_page.pageLocation, "the location page");
            // On a pushed page, Back pops it back to the home page while the activity stays alive.
            Android.App.AndroidSystem.Back();
            Phone.Wait(() => AndroidHost.Screen.Top_Page is VELLELIA.ic_page.pageMain, "the home page");
            Assert.NotNull(Android.App.AndroidSystem.Top);

            // On the home page, Back ends the app, so the top activity becomes null.
            Android.App.AndroidSystem.Back();
            Phone.Wait(() => Android.App.AndroidSystem.Top == null, "the app to end");
            Phone.No_Exception_Reported();

            // Opened again while the process lives, a fault is still reported once.
            Android.App.AndroidSystem.Open_Launcher();
            Phone.Wait(() => Android.App.AndroidSystem.Top is VELLELIA.Droid.MainActivity, "the app opened again");
            // The task's exception surfaces only when the task is finalized, so the wait forces
            // collections until the handler has it.
            Exception fault = Unobserved_Fault();
            Phone.Wait(() => { GC.Collect(); GC.WaitForPendingFinalizers(); return CoreExceptionHandler.Reported.Any(e => e.InnerException == fault); }, "the fault reported");
            // Even with the app opened twice in one process, the fault is reported exactly once.
            Assert.Single(CoreExceptionHandler.Reported, e => e.InnerException == fault);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Exception Unobserved_Fault()
        {
            // Waiting on the task's AsyncWaitHandle lets it finish without reading its exception,
            // so the fault stays unobserved. NoInlining keeps the task confined to this call.
            Exception fault = new InvalidOperationException("a task nobody waits for");
            ((IAsyncResult)Task.Run((Action)(() => throw fault))).AsyncWaitHandle.WaitOne();
            return fault;
        }
    }
}
