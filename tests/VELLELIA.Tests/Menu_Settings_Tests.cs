/*
 * Drives the app's flyout menu and settings pages on a new simulated phone for each test. It
 * checks page navigation, signing in and out, switching the language, stored switches, rebuilding
 * the main page, hiding ads after a purchase, and the screenshot maker. Each test first calls
 * Phone.Fresh. On the first call it reruns the same test in a new load context and returns true,
 * so the outer run stops there. Inside the rerun it returns false, and the test body goes on.
 * Tests end by asserting that the app's exception handler reported nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using AndroidHost;
using CoreWSM;
using VELLELIA.ic_pagemodel;
using Xamarin.Forms;
using Xunit;

namespace VELLELIA.Tests
{
    public class Menu_Settings_Tests
    {
        /// <summary>
        /// Opens the flyout only when it is not already presented, then taps the item, so callers
        /// can chain taps without knowing whether the menu is open.
        /// </summary>
        static void From_Menu(string item)
        {
            if (!((FlyoutPage)Application.Current.MainPage).IsPresented) Screen.Menu();
            Phone.Tap(item);
        }

        /// <summary>
        /// Expects the page in front to sit one level above the home page, since a single Back must
        /// land there before the wait times out.
        /// </summary>
        static void Back_Home()
        {
            Android.App.AndroidSystem.Back();
            Phone.Wait(() => Screen.Top_Page is ic_page.pageMain, "the home page");
        }

        [Fact]
        public void Menu_Has_Three_Groups_And_Each_Item_Navigates_Also_A_Second_Time()
        {
            // True only in the outer run, which has just rerun this test in a new load context
            // with its own data folder; the body below runs only inside that rerun.
            if (Phone.Fresh()) return;
            Phone.Start();
            // The menu model has exactly three groups, with headings "a", "b" and "c" in that
            // order, checked on the viewmodel rather than on screen.
            Assert.Equal(new[] { "a", "b", "c" }, CoreViewmodel.CoreMenu_Instance.MenuList.Select(l => l.Heading));
            Screen.Menu();
            Assert.Contains("Sign in", Phone.Shows());
            Assert.Contains("Remove ads", Phone.Shows());

            // Sunrise and sunset comes first and again last, so a second visit to a page already
            // opened and left is checked as well.
            foreach (var (item, page) in new (string, Type)[] { ("Sunrise and sunset", typeof(ic_page.pageSun_List)), ("Moonrise and moonset", typeof(ic_page.pageMoon_List)), ("Locations", typeof(ic_page.pageLocation)), ("Settings", typeof(ic_page.pageSettings)), ("Notifications", typeof(ic_page.pageSettingsNotification)), ("Sunrise and sunset", typeof(ic_page.pageSun_List)) })
            {
                From_Menu(item);
                // Compares the exact runtime type, so a derived page type would not satisfy the
                // wait.
                Phone.Wait(() => Screen.Top_Page.GetType() == page, item);
                Back_Home();
            }

            // Rate the app opens no page the test waits for; From_Menu then reopens the flyout if
            // needed before Sign in.
            From_Menu("Rate the app");
            From_Menu("Sign in");
            Phone.Wait(() => CoreRun.Get<int>("User_ID") == 1, "signed in");
            Screen.Menu();
            // The menu drops its Sign in entry once User_ID is 1; the wait allows the menu to
            // refresh after the flyout opens.
            Phone.Wait(() => !Phone.Shows().Contains("Sign in"), "the menu without sign-in");
            // Signing in pushes no page: the last page on the detail navigation stack is still the
            // home page.
            Assert.IsType<ic_page.pageMain>(((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Last());
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Settings_Cells_Open_Their_Pages_And_The_Store_Answers_Unpaid()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            From_Menu("Settings");

            // General and Notifications each push a page, and each Back returns to the settings
            // page for the next tap.
            Phone.Tap("General");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageSettingsGeneral, "general settings");
            Android.App.AndroidSystem.Back();
            Phone.Tap("Notifications");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageSettingsNotification, "notification settings");
            Android.App.AndroidSystem.Back();
            // The Account cell toggles: the first tap signs in (User_Login becomes "user"), the
            // second signs out (User_ID back to 0).
            Phone.Tap("Account");
            Phone.Wait(() => CoreRun.Get<string>("User_Login") == "user", "signed in");
            Phone.Tap("Account");
            Phone.Wait(() => CoreRun.Get<int>("User_ID") == 0, "signed out");
            // These three taps have no waits; the assert below shows that none of them left a
            // different page on top.
            Phone.Tap("About us");
            Phone.Tap("Remove ads");
            Phone.Tap("Restore purchases");

            Assert.IsType<ic_page.pageSettings>(Screen.Top_Page);
            // Without a purchase, the Remove ads cell is still listed, and the ads plugin reports
            // ads as not hidden.
            Assert.Contains("[ Remove ads ]", Phone.Shows());
            Assert.False(CrossCoreAds.HideAds());
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Language_Deutsch_Switches_Every_Text_And_English_Back()
        {
            if (Phone.Fresh()) return;
            // Start_In_Berlin also waits for the position line, so the home page has location data
            // before settings are opened.
            Phone.Start_In_Berlin();
            From_Menu("Settings");
            Phone.Tap("General");
            Assert.Contains("Language: English", Phone.Shows());

            Phone.Tap("Language");
            Phone.Tap("Deutsch");
            // Choosing a language returns to the home page; waiting for both the page and the
            // German word ensures the texts were rebuilt.
            Phone.Wait(() => Screen.Top_Page is ic_page.pageMain && Phone.Shows().Contains("Sonnenaufgang"), "the home page in German");
            var german = new CultureInfo("de");
            // The date keeps the same pattern as in English but uses German day and month names.
            Assert.Contains(DateTime.Now.ToString("ddd, d MMM yyyy", german), Phone.Shows());
            // The phase shown must equal Moon.Calculate for today, taken as UTC in the northern
            // hemisphere. The next assert limits it to the eight German phase names, so the
            // calculated name is itself localised.
            Assert.Equal(ic_class.Moon.Calculate(DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc), ic_class.Earth.Hemispheres.Northern).Name, Phone.After("Phase"));
            Assert.Contains(Phone.After("Phase"), new[] { "Neumond", "Zunehmende Sichel", "Erstes Viertel", "Zunehmender Mond", "Vollmond", "Abnehmender Mond", "Letztes Viertel", "Abnehmende Sichel" });
            // Sunrise shows as two-digit hours and minutes, for example 05:12.
            Assert.Matches(@"^\d\d:\d\d$", Phone.After("Sonnenaufgang"));
            Screen.Menu();
            Assert.Contains("Startseite", Phone.Shows());

            // Menu and settings labels are now German, so the taps must use the German texts.
            Phone.Tap("Einstellungen");
            Phone.Tap("Allgemein");
            Assert.Contains("Sprache: Deutsch", Phone.Shows());
            Phone.Tap("Sprache");
            Phone.Tap("English");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageMain && Phone.Shows().Contains("Sunrise"), "the home page in English");
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void General_Switches_Store_Their_Settings_And_Show_Them_Again()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            From_Menu("Settings");
            Phone.Tap("General");
            // Advertising starts switched on for a new data folder.
            Assert.Contains("Advertising [on]", Phone.Shows());

            Phone.Tap("Advertising");
            Phone.Tap("Personalised ads");
            Phone.Tap("Send diagnostic data");
            // Leaving and reopening General makes the page read the switches again from storage
            // instead of showing their on-screen state.
            Android.App.AndroidSystem.Back();
            Phone.Tap("General");

            Assert.Contains("Advertising [off]", Phone.Shows());
            Assert.Contains("Personalised ads [on]", Phone.Shows());
            Assert.Contains("Send diagnostic data [on]", Phone.Shows());
            // Advertising off is stored as Mobile_Device_Allowed_Commercial false, and diagnostic
            // data on as Diagnostic_Data_Send true.
            Assert.False(CoreRun.Get<bool>("Mobile_Device_Allowed_Commercial"));
            Assert.True(CoreRun.Get<bool>("Diagnostic_Data_Send"));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void First_Setup_Is_Marked_Finished_And_The_App_Rebuilds_Its_Main_Page()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            // A normal start has already marked the first setup as finished.
            Assert.True(CoreRun.Get<bool>("First_Setup_Finish"));

            Page before = Application.Current.MainPage;
            // Saving the same true value again is enough to make the app replace
            // Application.Current.MainPage; the wait compares references with the page held
            // before.
            CoreRun.Save("First_Setup_Finish", true);
            Phone.Wait(() => Application.Current.MainPage != before && Screen.Top_Page is ic_page.pageMain, "a new main page");
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Ads_Show_Until_A_Confirmed_Purchase_Hides_Banner_Toolbar_Menu_Item_And_Cell()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            // With ads shown, the home grid has a second row for the banner.
            Phone.Wait(() => Phone.Shows().Contains("Advertisement"), "the banner");
            Assert.Equal(2, ic_page.pageMain.Grid_Layout.RowDefinitions.Count);
            // Tapping Remove ads on the home page only starts a purchase; the banner stays until
            // the store confirms.
            Phone.Tap("Remove ads");
            Assert.Contains("Advertisement", Phone.Shows());
            From_Menu("Settings");

            // Simulates the store confirming the purchase while the settings page is open.
            CoreBilling.Confirm_Purchase();

            // The settings cell is hidden by IsVisible, so its bracketed label disappears from the
            // rendered lines.
            Phone.Wait(() => ic_page.pageSettings.this_Settings_Remove_Ads_Button.IsVisible == false, "the settings cell hidden");
            Assert.DoesNotContain("[ Remove ads ]", Phone.Shows());
            Back_Home();
            Assert.DoesNotContain("Advertisement", Phone.Shows());
            // After the purchase, the banner row, the toolbar item and the menu entry are all
            // gone.
            Assert.Single(ic_page.pageMain.Grid_Layout.RowDefinitions);
            Assert.Empty(ic_page.pageMain.thisMain.ToolbarItems);
            Screen.Menu();
            Assert.DoesNotContain("Remove ads", Phone.Shows());
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Screenshot_Maker_Fills_Example_Places_Through_The_Form_And_Opens_The_Lists_In_Turn()
        {
            if (Phone.Fresh()) return;
            Phone.Start();

            // This menu key fills exactly four example places, each stored with status Active, and
            // leaves the home page on top.
            CoreMenu.Navigate_To("menu_fake_stats");
            Assert.Equal(4, Pagemodel_Holder.Pagemodel_Location_Instance.Location_List_Sorted_List.Count);
            Assert.All(CoreDB.Query<ic_db.table_location_list>("select * from location_list"), r => Assert.Equal("Active", r.Location_Status_For_Server));
            Assert.IsType<ic_page.pageMain>(Screen.Top_Page);

            CoreMenu.Navigate_To("menu_screenshot_make_real");
            // The waits run in order, so the sun list, moon list and location list must each
            // appear after the one before.
            Phone.Wait(() => Screen.Top_Page is ic_page.pageSun_List, "the sun list");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageMoon_List, "the moon list");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the location list");
            Phone.No_Exception_Reported();
        }
    }
}
