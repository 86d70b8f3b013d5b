/*
 * Tests syncing saved places through a JSON file that stands in for the server, named by
 * VELLELIA_SYNC. Table reads the local location rows, and Store reads the rows synced under key
 * "1", the User_ID that Sign_In reaches. Multi-device tests switch between a phone and a tablet
 * data folder with Phone.Restart. Both folders share one parent and one sync file, so rows written
 * by one device are read by the other on database start.
 */
using System;
using System.IO;
using System.Linq;
using AndroidHost;
using CoreWSM;
using Newtonsoft.Json.Linq;
using VELLELIA.ic_db;
using VELLELIA.ic_pagemodel;
using Xunit;

namespace VELLELIA.Tests
{
    public class Sync_Tests
    {
        static table_location_list[] Table() => CoreDB.Query<table_location_list>("select * from location_list order by Location_ID").ToArray();

        /// <summary>
        /// Returns an empty array when the file does not exist yet, so a signed-out run reads as
        /// nothing synced.
        /// </summary>
        static JArray Store() => File.Exists(Environment.GetEnvironmentVariable("VELLELIA_SYNC"))
            ? (JArray)JObject.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("VELLELIA_SYNC")))["1"] : new JArray();

        static void Sign_In()
        {
            Screen.Menu();
            Phone.Tap("Sign in");
            Phone.Wait(() => CoreRun.Get<int>("User_ID") == 1, "signed in");
        }

        [Fact]
        public void Signed_Out_Nothing_Syncs_Signed_In_Each_Change_Syncs_At_Once()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            // Signed out, a new place is only stored locally: the store stays empty and the row's
            // sync time stays DateTime.MinValue.
            Phone.Add_Place("Paris", "48.85", "2.35");
            Assert.Empty(Store());
            Assert.Equal(DateTime.MinValue, Table()[0].Location_Last_Server_Sync_DateTime);

            Sign_In();
            int refreshes = 0;
            // Counts refreshes of the global location list to show that one saved place refreshes
            // it exactly once.
            Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged += (s, e) => refreshes += e.PropertyName == "Location_List_OC" ? 1 : 0;
            Phone.Add_Place("Rome", "41.9", "12.5");
            Assert.Equal(1, refreshes);
            // Paris, saved while signed out, reaches the store along with Rome.
            Assert.Equal(new[] { "Paris", "Rome" }, Store().Select(r => (string)r["Location_Name"]));
            // Each local row's sync time equals the time stored for the same Location_ID.
            Assert.All(Table(), r => Assert.Equal((DateTime)Store().Single(s => (int)s["Location_ID"] == r.Location_ID)["Location_Last_Server_Sync_DateTime"], r.Location_Last_Server_Sync_DateTime));

            Screen.Menu();
            Phone.Tap("Locations");
            Phone.Tap("Rome");
            Phone.Tap("Delete location");
            // The local row goes away only after the store holds Rome with status Delete.
            Phone.Wait(() => Table().Length == 1, "Rome deleted once the server confirmed it");
            Assert.Equal(new[] { "Paris Active", "Rome Delete" }, Store().Select(r => r["Location_Name"] + " " + r["Location_Status_For_Server"]));
            Phone.No_Exception_Reported();
        }

        /// <summary>
        /// Builds a sibling data folder under the same parent, so each named device keeps its own
        /// database.
        /// </summary>
        static string Device(string name) => Path.Combine(Path.GetDirectoryName(Environment.GetEnvironmentVariable("VELLELIA_DATA")), name);

        [Fact]
        public void Places_Another_Device_Stored_Or_Deleted_Arrive_At_Database_Start()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            Sign_In();
            Phone.Add_Place("Paris", "48.85", "2.35", "from the phone");
            Phone.Add_Place("Rome", "41.9", "12.5");

            // Continues as the tablet with its own empty data folder, using the same sync file.
            Phone.Restart(nameof(Tablet), Device("tablet"));
        }

        void Tablet()
        {
            Phone.Start();
            Sign_In();
            // The places are expected at the tablet's next database start, not at sign-in.
            Phone.Restart(nameof(Tablet_Again));
        }

        void Tablet_Again()
        {
            Phone.Start();
            Phone.Wait(() => Phone.Listed().SequenceEqual(new[] { "Paris", "Rome" }), "Paris and Rome from the phone");
            // Row 0 is Paris, the lowest Location_ID, carrying the notice written on the phone.
            Assert.Equal("from the phone", Table()[0].Location_Notice);
            Assert.All(Table(), r => Assert.NotEqual(DateTime.MinValue, r.Location_Last_Server_Sync_DateTime));
            Phone.Restart(nameof(Phone_Deletes_Paris), Device("phone"));
        }

        void Phone_Deletes_Paris()
        {
            Phone.Start();
            Screen.Menu();
            Phone.Tap("Locations");
            Phone.Tap("Paris");
            Phone.Tap("Delete location");
            Phone.Wait(() => Table().Length == 1, "Paris deleted once the server confirmed it");
            Phone.Restart(nameof(Tablet_After_The_Delete), Device("tablet"));
        }

        void Tablet_After_The_Delete()
        {
            Phone.Start();
            // The tablet keeps Paris as a row marked Delete, but neither the location page nor the
            // global list shows it.
            Phone.Wait(() => Table().Any(r => r.Location_Name == "Paris" && r.Location_Status_For_Server == "Delete"), "the delete from the phone");
            Assert.Equal(new[] { "Rome" }, Phone.Listed());
            Assert.DoesNotContain(Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC, r => r.Location_Name == "Paris");
        }

        [Fact]
        public void Rows_From_Older_Apps_Are_Stored_Active_With_A_New_Hash()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            Sign_In();
            // A row in the older shape, with no status or hash and an extra Stored_By field.
            var old_row = new JObject { ["Location_ID"] = 7, ["Location_Name"] = "Oslo", ["Location_Latitude"] = 59.91, ["Location_Longitude"] = 10.75, ["Location_Last_Server_Sync_DateTime"] = DateTime.Now, ["Stored_By"] = "old app" };
            File.WriteAllText(Environment.GetEnvironmentVariable("VELLELIA_SYNC"), new JObject { ["1"] = new JArray(old_row) }.ToString());

            CoreUserSync.Check_Sync_Init();

            table_location_list oslo = Table().Single();
            Assert.Equal("Active", oslo.Location_Status_For_Server);
            // The import stores the row as Active and gives it a new 32-character hash.
            Assert.Equal(32, oslo.Location_Hash_For_Server.Length);
            Assert.Contains("Oslo", Pagemodel_Holder.Pagemodel_Location_Instance.Location_List_Sorted_List.Select(r => r.Location_Name));
            Phone.No_Exception_Reported();
        }

        [Fact]
        public void Resume_Language_Change_And_Notification_Settings_Sync()
        {
            if (Phone.Fresh()) return;
            Phone.Start();
            Sign_In();

            // Inserts a row straight into the database, named after the trigger, then applies the
            // change. The row reaching the store proves that this change started a sync.
            void Synced_After(Action change, string what)
            {
                CoreDB.Insert(new table_location_list { Location_Name = what, Location_Hash_For_Server = CoreMaster.SyncHash(), Location_Status_For_Server = "Active" });
                change();
                Phone.Wait(() => Store().Any(r => (string)r["Location_Name"] == what), "a sync on " + what);
            }

            // Reopening through the launcher resumes the app.
            Synced_After(() => Android.App.AndroidSystem.Open_Launcher(), "resume");
            Screen.Menu();
            Phone.Tap("Settings");
            Phone.Tap("General");
            Synced_After(() => { Phone.Tap("Language"); Phone.Tap("Deutsch"); }, "language");
            Screen.Menu();
            // After the switch to German, the menu and switch labels must be tapped in German.
            Phone.Tap("Benachrichtigungen");
            Synced_After(() => Phone.Tap("Lautlos"), "notification setting");
            Phone.No_Exception_Reported();
        }
    }
}
