// Stand-in for the maker's user-data server (not to be had here), replaced in-process by a store
// file that every device of the user shares (VELLELIA_SYNC names it; by default it lies beside
// the app data folder). Uploaded rows are kept by their hash, stamped with the sync time and
// handed back with the rows other devices stored since this device's last sync; a row marked
// Delete stays in the store as such, so other devices hear of it, and its id is handed back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreWSM.debug;
using CoreWSM.interfaces;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CoreWSM
{
    public static class CoreUserSync
    {
        static readonly object Sync = new object();

        static string store_Path;

        static string Store_Path
        {
            get
            {
                if (store_Path != null) return store_Path;
                string path = Environment.GetEnvironmentVariable("VELLELIA_SYNC");
                return store_Path = string.IsNullOrWhiteSpace(path) ? Path.Combine(Path.GetDirectoryName(FileSystem.AppDataDirectory.TrimEnd('/', '\\')), "VELLELIA_sync_store.json") : path;
            }
        }

        public static void Init(bool Send_User_Content_To_API) => CoreLog.debug("CoreUserSync Init " + Send_User_Content_To_API);

        public static DateTime Get_Last_DateTime() => CoreRun.Get<DateTime>("User_Sync_Last_DateTime");

        /// <summary>Runs the project's sync when a user is signed in.</summary>
        public static void Check_Sync_Init()
        {
            if (CoreRun.Get<int>("User_ID") > 0) DependencyService.Get<IUser_Manager>().Sync_User_Data(true);
        }

        public static Dictionary<string, object> Start_To_Sync(Dictionary<string, string> api_Dictionary, bool Send_User_Content_To_API)
        {
            var result = new Dictionary<string, object>();
            lock (Sync)
            {
                JObject store = File.Exists(Store_Path) ? JObject.Parse(File.ReadAllText(Store_Path)) : new JObject();
                string user = CoreRun.Get<int>("User_ID").ToString();
                JArray rows = store[user] as JArray ?? new JArray();
                string device = CoreRun.Get<string>("Device_ID");
                DateTime last = Get_Last_DateTime();
                DateTime now = DateTime.Now;
                var deleted = new List<int>();
                var returned = new JArray();

                // Rows stored by another device since this device's last sync.
                foreach (JObject row in rows.OfType<JObject>())
                    if ((string)row["Stored_By"] != device && (DateTime)row["Location_Last_Server_Sync_DateTime"] > last) returned.Add(row.DeepClone());

                if (Send_User_Content_To_API && api_Dictionary.TryGetValue("Location_List_From_DB", out string uploaded))
                    foreach (JObject row in JArray.Parse(uploaded).OfType<JObject>())
                    {
                        string hash = (string)row["Location_Hash_For_Server"];
                        JObject stored = rows.OfType<JObject>().FirstOrDefault(r => (string)r["Location_Hash_For_Server"] == hash);
                        stored?.Remove();
                        int id = (int)row["Location_ID"];
                        bool delete = (string)row["Location_Status_For_Server"] == "Delete";
                        if (delete)
                        {
                            deleted.Add(id);
                            // A row the store never had is known to no other device.
                            if (stored == null) continue;
                        }
                        // The store keeps one id a row for all devices: a row new to it whose id
                        // another row holds gets the next free id, and the old one is given up.
                        else if (stored == null && rows.OfType<JObject>().Any(r => (int)r["Location_ID"] == id))
                        {
                            deleted.Add(id);
                            row["Location_ID"] = rows.OfType<JObject>().Max(r => (int)r["Location_ID"]) + 1;
                        }
                        row["Location_Last_Server_Sync_DateTime"] = now;
                        row["Stored_By"] = device;
                        rows.Add(row);
                        if (!delete) returned.Add(row.DeepClone());
                    }

                store[user] = rows;
                File.WriteAllText(Store_Path, store.ToString());
                CoreRun.Save("User_Sync_Last_DateTime", now);

                if (deleted.Count > 0) result["Location_List_Delete_ID_Return"] = deleted;
                if (returned.Count > 0) result["Location_List_From_DB_Return"] = returned;
            }
            CoreLog.debug("CoreUserSync Start_To_Sync returns " + string.Join(", ", result.Keys));
            return result;
        }
    }
}
