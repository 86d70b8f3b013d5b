/*
 * Drives the Locations pages through the AndroidHost phone and checks both the screen and the
 * location_list table behind them. Covered are the sorted list and its empty text, the sort
 * settings, adding with a GPS prefill and geocoding, validation, editing, deleting one place or
 * all of them, and persistence across a restart. Table() reads the raw rows, so rows marked Delete
 * still appear there while the list hides them. Each test starts with Phone.Fresh() and returns
 * when it gives true. The restart test continues in After_Restart, handed to Phone.Restart by
 * name.
 */
using System;
using System.Linq;
using AndroidHost;
using CoreWSM;
using VELLELIA.ic_db;
using VELLELIA.ic_pagemodel;
using Xunit;

namespace VELLELIA.Tests
{
    public class Location_Tests
    {
        /// <summary>
        /// Returns the raw rows in Location_ID order, deleted ones included. After
        /// Start_With_Places, the tests read index 0 as Rome, 1 as Athens and 2 as Madrid.
        /// </summary>
        static table_location_list[] Table() => CoreDB.Query<table_location_list>("select * from location_list order by Location_ID").ToArray();

        static void Open_Locations()
        {
            Screen.Menu();
            Phone.Tap("Locations");
            // Waits until the Locations page is on top before any tap on it.
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the location list");
        }

        /// <summary>
        /// The order of adding matters: sorting by insert time, newest first, gives Madrid, Athens,
        /// Rome.
        /// </summary>
        static void Start_With_Places()
        {
            Phone.Start();
            Phone.Add_Place("Rome", "41.9", "12.5", "Colosseum");
            Phone.Add_Place("Athens", "37.98", "23.73");
            Phone.Add_Place("Madrid", "40.42", "-3.7");
            Open_Locations();
        }

        [Fact]
        public void List_Shows_The_Saved_Places_Sorted_By_Name_With_Position_And_Notice()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            Open_Locations();
            // With no saved place yet, the page shows its empty text. The test goes Home to add
            // places from there.
            Assert.Contains("No location added yet", Phone.Shows());
            AndroidHost.Screen.Menu();
            Phone.Tap("Home");

            Phone.Add_Place("Rome", "41.9", "12.5", "Colosseum");
            Phone.Add_Place("Athens", "37.98", "23.73");
            Open_Locations();

            string[] shows = Phone.Shows();
            Assert.DoesNotContain("No location added yet", shows);
            // Athens is listed above Rome although it was added later, because the default sort is
            // by name. Each position shows as "latitude/longitude", and the notice is shown as
            // well.
            Assert.True(Array.IndexOf(shows, "Athens") < Array.IndexOf(shows, "Rome"));
            Assert.Contains("41.9/12.5", shows);
            Assert.Contains("Colosseum", shows);
            // Berlin is absent from the Locations page but heads the global list. The global list
            // keeps the order of adding, not the name order.
            Assert.DoesNotContain("Berlin", shows);
            Assert.Equal(new[] { "Berlin", "Rome", "Athens" }, Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC.Select(r => r.Location_Name));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Sort_Settings_Save_Stores_And_Resorts_Cancel_Stores_Nothing()
        {
            if (Phone.Fresh()) return;
            Start_With_Places();
            Assert.Equal(new[] { "Athens", "Madrid", "Rome" }, Phone.Listed());

            Phone.Tap("fas-cog");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation_Settings, "the sort settings");
            // Picks item 2 in pickers 1 and 2. Cancel must store nothing, leaving the sort key
            // Location_Name and the list by name.
            Assert.True(Screen.Pick(1, 2));
            Assert.True(Screen.Pick(2, 2));
            Phone.Tap("Cancel");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the list again");
            Assert.Equal("Location_Name", CoreRun.Get<string>("Location_Sort_Key"));
            Assert.Equal(new[] { "Athens", "Madrid", "Rome" }, Phone.Listed());

            Phone.Tap("fas-cog");
            Assert.True(Screen.Pick(1, 2));
            Assert.True(Screen.Pick(2, 2));
            Phone.Tap("Save");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the list again");
            // Save stores the same picks as Location_Insert_DateTime and DESC. The newest place,
            // Madrid, then comes first in Phone.Listed and on screen.
            Assert.Equal("Location_Insert_DateTime", CoreRun.Get<string>("Location_Sort_Key"));
            Assert.Equal("DESC", CoreRun.Get<string>("Location_Sorting"));
            Assert.Equal(new[] { "Madrid", "Athens", "Rome" }, Phone.Listed());
            string[] shows = Phone.Shows();
            Assert.True(Array.IndexOf(shows, "Madrid") < Array.IndexOf(shows, "Athens"));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Add_Prefills_The_Gps_Position_Geocodes_The_Address_And_Saves_An_Active_Row()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            Open_Locations();

            Phone.Tap("+");
            // The new form is ready when field 3, the latitude, shows the GPS fix 52.52. Field 1,
            // the name, starts empty.
            Phone.Wait(() => Phone.Shows().Contains("<3: 52.52>"), "the form with the GPS position");
            Assert.Equal("=== Add a new location ===", Phone.Shows()[0]);
            Assert.Contains("<1: >", Phone.Shows());
            Screen.Type(1, "Home town");
            // The address names Berlin as a whole word, so geocoding replaces the fix with
            // Berlin's gazetteer position, 52.5.
            Screen.Type(2, "Alexanderplatz, Berlin");
            Phone.Wait(() => Phone.Shows().Contains("<3: 52.5>"), "the geocoded position");
            Phone.Tap("Save");

            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the list again");
            // Single: adding writes exactly one row.
            table_location_list row = Table().Single();
            Assert.Equal("Home town", row.Location_Name);
            Assert.Equal(52.5, row.Location_Latitude);
            // A new row is Active and carries a 32-character hash, an insert time within the last
            // minute, and a server sync time of MinValue.
            Assert.Equal("Active", row.Location_Status_For_Server);
            Assert.Equal(32, row.Location_Hash_For_Server.Length);
            Assert.InRange(row.Location_Insert_DateTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(DateTime.MinValue, row.Location_Last_Server_Sync_DateTime);
            Assert.Contains("Home town", Phone.Shows());
            // The global list picks up the new place without a restart.
            Assert.Contains(Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC, r => r.Location_Name == "Home town");
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Validation_Lists_Each_Error_In_One_Dialog_And_Saves_Nothing()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            // Drives the entry page model directly, without the form page.
            Pagemodel_Location_Entry entry = Pagemodel_Holder.Pagemodel_Location_Entry_Instance;

            // Each call reopens the add form, fills it and runs the add command. It gives null
            // when no dialog appeared, else the last dialog's message, which has one line per
            // error.
            string Errors(string name, string latitude, string longitude)
            {
                entry.Location_Entry_Add_Show();
                entry.Location_Name_Entry = name;
                entry.Location_Latitude_Entry = latitude;
                entry.Location_Longitude_Entry = longitude;
                int before = Screen.Shown_Dialogs.Count;
                entry.Location_Entry_Add_Do_Command.Execute(null);
                return Screen.Shown_Dialogs.Count == before ? null : Screen.Shown_Dialogs.Last().Message;
            }

            // A blank name and a non-number latitude give two lines. A latitude of 91 is outside
            // the ±90 range.
            Assert.Equal("Please enter a name\nLatitude and longitude must be numbers within range", Errors(" ", "abc", "13"));
            Assert.Equal("Latitude and longitude must be numbers within range", Errors("A", "91", "0"));
            // With both fields out of range (-90.5 and 180.1), the range message appears twice,
            // once per field.
            Assert.Equal("Latitude and longitude must be numbers within range\nLatitude and longitude must be numbers within range", Errors("A", "-90.5", "180.1"));
            // An empty latitude counts as not a number.
            Assert.Equal("Latitude and longitude must be numbers within range", Errors("A", "", "1"));
            Assert.Empty(Table());

            // Range ends are accepted, so longitude -180 saves. A comma works as the decimal sign,
            // so "48,5" saves as 48.5. The table then holds exactly these two rows.
            Assert.Null(Errors("Date line", "0", "-180"));
            Assert.Null(Errors("Comma", "48,5", "2,25"));
            Assert.Equal(new[] { 0, 48.5 }, Table().Select(r => r.Location_Latitude));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Edit_Saves_Cancels_And_Deletes_After_Asking()
        {
            if (Phone.Fresh()) return;
            Start_With_Places();

            Phone.Tap("Rome");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation_Entry, "the form");
            // Tapping a place opens the form in edit mode with its values; field 5 holds the
            // notice.
            Assert.Equal("=== Edit location ===", Phone.Shows()[0]);
            Assert.Contains("<1: Rome>", Phone.Shows());
            Assert.Contains("<5: Colosseum>", Phone.Shows());
            Screen.Type(1, "Roma");
            Phone.Tap("Save");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the list again");
            table_location_list roma = Table()[0];
            Assert.Equal("Roma", roma.Location_Name);
            // An edit stamps Location_Last_Update_DateTime with the current time and sets the
            // server sync time back to MinValue.
            Assert.InRange(roma.Location_Last_Update_DateTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(DateTime.MinValue, roma.Location_Last_Server_Sync_DateTime);

            Phone.Tap("Athens");
            Screen.Type(1, "Changed");
            Phone.Tap("Cancel");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the list again");
            // Cancel discards the typed name.
            Assert.Equal("Athens", Table()[1].Location_Name);

            // With Auto_Answer off, the confirmation is declined. The row stays Active and the
            // form stays open, so the later edit and Save still apply to Madrid.
            Screen.Auto_Answer = false;
            Phone.Tap("Madrid");
            Phone.Tap("Delete location");
            Assert.Equal("Are you sure?", Screen.Shown_Dialogs.Last().Title);
            Assert.Equal("Active", Table()[2].Location_Status_For_Server);
            Screen.Type(1, "Madrid Centro");
            Phone.Tap("Save");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the list again");
            Assert.Equal("Madrid Centro", Table()[2].Location_Name);

            Screen.Auto_Answer = true;
            Phone.Tap("Roma");
            // With Auto_Answer on, the delete is confirmed. The row is kept with status Delete
            // rather than removed, and it leaves both the listed places and the global list.
            Phone.Tap("Delete location");
            Phone.Wait(() => Screen.Top_Page is ic_page.pageLocation, "the list again");
            Assert.Equal("Delete", Table()[0].Location_Status_For_Server);
            Assert.Equal(new[] { "Athens", "Madrid Centro" }, Phone.Listed());
            Assert.DoesNotContain(Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC, r => r.Location_Name == "Roma");
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Delete_All_Asks_And_Marks_Every_Active_Row()
        {
            if (Phone.Fresh()) return;
            Start_With_Places();

            Screen.Auto_Answer = false;
            // A declined confirmation leaves every row Active.
            Phone.Tap("Delete all locations");
            Assert.Equal("Do you really want to delete all locations?", Screen.Shown_Dialogs.Last().Message);
            Assert.All(Table(), r => Assert.Equal("Active", r.Location_Status_For_Server));

            Screen.Auto_Answer = true;
            // Once confirmed, every row is marked Delete with a sync time of MinValue, and the
            // page falls back to its empty text.
            Phone.Tap("Delete all locations");
            Phone.Wait(() => Phone.Shows().Contains("No location added yet"), "the empty list");
            Assert.All(Table(), r => Assert.Equal("Delete", r.Location_Status_For_Server));
            Assert.All(Table(), r => Assert.Equal(DateTime.MinValue, r.Location_Last_Server_Sync_DateTime));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Changes_Survive_A_Restart_Of_The_App()
        {
            if (Phone.Fresh()) return;
            Start_With_Places();
            Phone.Tap("Madrid");
            Phone.Tap("Delete location");
            Phone.Wait(() => !Phone.Listed().Contains("Madrid"), "Madrid gone");

            // After_Restart is passed by name and runs after the app starts again. It has no Fact
            // attribute, so it is not a test on its own.
            Phone.Restart(nameof(After_Restart));
        }

        void After_Restart()
        {
            Phone.Start();
            Open_Locations();
            // Madrid, marked Delete before the restart, stays hidden. Rome's notice and the
            // MinValue sync stamps are kept.
            Assert.Equal(new[] { "Athens", "Rome" }, Phone.Listed());
            Assert.Contains("Colosseum", Phone.Shows());
            Assert.All(Table(), r => Assert.Equal(DateTime.MinValue, r.Location_Last_Server_Sync_DateTime));

            // The form is first made here, for an edit: the GPS fix must not move the place.
            Phone.Tap("Rome");
            Assert.False(Screen.Wait_Until(() => Phone.Shows().Contains("<3: 52.52>"), 1500));
            Screen.Type(1, "Roma");
            Phone.Tap("Save");
            Phone.Wait(() => Phone.Listed().Contains("Roma"), "Roma saved");
            // The saved row keeps its own latitude, 41.9, and not the 52.52 fix.
            Assert.Equal(41.9, Table().Single(r => r.Location_Name == "Roma").Location_Latitude);
        }
    }
}
