/*
 * Syncs the user's saved locations with the server through the core user-sync component. For a
 * logged-in user (User_ID above 0), Sync_User_Data can first upload locations not yet synced. It
 * then sends the request and applies the reply: server deletions remove local rows, and returned
 * locations are updated or inserted. If anything changed locally, it passes the change list to the
 * list-data manager with Sync_Change false and returns true. Otherwise, and after an error, it
 * returns false. The login and logout hooks do nothing.
 */
using CoreWSM;
using CoreWSM.config;
using CoreWSM.debug;
using CoreWSM.manager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VELLELIA.ic_db;
using Xamarin.Forms;

namespace VELLELIA.ic_service
{
    class classUser_Manager : CoreWSM.interfaces.IUser_Manager
    {
        /// <summary>
        /// we need this, when user has switch the lang, the first start, the app was in background - or if the user change manual
        /// </summary>
        public bool Sync_User_Data(bool Send_User_Content_To_API = true)
        {
            // Without a user ID above 0, no sync runs and the method returns false.
            if (CoreRun.Get<int>("User_ID") > 0)
            {
                List<string> What_Has_Changed_List = new List<string>();


                // run sync
                CoreUserSync.Init(Send_User_Content_To_API);
                // CoreUserSync.Init runs first, before Get_Last_DateTime and before Start_To_Sync.
                DateTime Last_DateTime = CoreUserSync.Get_Last_DateTime();

                CoreLog.debug("classUser_Manager Sync_User_Data start");


                try
                {

                    Dictionary<string, string> api_Dictionary = new Dictionary<string, string>();

                    // Only rows whose Location_Last_Server_Sync_DateTime equals DateTime.MinValue
                    // are uploaded; this includes rows reset further down. If there are none, or
                    // Send_User_Content_To_API is false, no Location_List_From_DB entry is sent.
                    if (Send_User_Content_To_API)
                    {
                        List<VELLELIA.ic_db.table_location_list> location_content_list = CoreDB.Query<VELLELIA.ic_db.table_location_list>("select * from location_list where Location_Last_Server_Sync_DateTime=?",
                            DateTime.MinValue);

                        if (location_content_list.Count > 0)
                        {
                            api_Dictionary["Location_List_From_DB"] = CoreCoding.SerializeToJson(location_content_list);
                        }
                    }


                    // Send data to api
                    Dictionary<string, object> api_Dictionary_Return = CoreUserSync.Start_To_Sync(api_Dictionary, Send_User_Content_To_API);

                    // Deletion IDs are applied one by one. An ID with no local row deletes
                    // nothing, but the list is still marked as changed.
                    if (api_Dictionary_Return.ContainsKey("Location_List_Delete_ID_Return"))
                    {
                        List<int> Location_List_Delete_ID_List = CoreCoding.Convert<List<int>>(api_Dictionary_Return["Location_List_Delete_ID_Return"]);

                        for (int i = 0; i < Location_List_Delete_ID_List.Count; i++)
                        {
                            int Location_Delete_ID = Location_List_Delete_ID_List[i];
                            CoreLog.debug("classUser_Manager Sync_User_Data delete Location " + Location_Delete_ID);

                            CoreDB.Execute("delete from location_list where Location_ID=?", Location_Delete_ID);
                        }

                        // Both reply sections add this key, so the Contains check keeps it in the
                        // list only once.
                        if (!What_Has_Changed_List.Contains("location_list"))
                        {
                            What_Has_Changed_List.Add("location_list");
                        }
                    }

                    if (api_Dictionary_Return.ContainsKey("Location_List_From_DB_Return"))
                    {
                        CoreLog.debug("classUser_Manager Sync_User_Data sync contains Location_List_From_DB_Return");

                        List<VELLELIA.ic_db.table_location_list> location_return_list = CoreCoding.Convert<List<VELLELIA.ic_db.table_location_list>>(api_Dictionary_Return["Location_List_From_DB_Return"]);

                        CoreLog.debug("classUser_Manager Sync_User_Data sync has Location to create or update " + location_return_list.Count);


                        for (int i = 0; i < location_return_list.Count; i++)
                        {
                            VELLELIA.ic_db.table_location_list location_data = location_return_list[i];

                            // We need this is older apps doesnt has this field
                            if (location_data.Location_Status_For_Server == "")
                            {
                                location_data.Location_Status_For_Server = "Active";
                            }


                            // We need this is older apps doesnt has this field
                            if (location_data.Location_Hash_For_Server == "")
                            {
                                // A row without a hash gets a fresh one, and its sync time is
                                // reset to MinValue. The query above then picks it up on the next
                                // sync that sends content, so it is uploaded again.
                                location_data.Location_Hash_For_Server = CoreMaster.SyncHash();
                                location_data.Location_Last_Server_Sync_DateTime = DateTime.MinValue;
                            }


                            string strSql = "SELECT * FROM location_list where Location_ID=?";

                            List<table_location_list> location_exists_list = CoreDB.Query<table_location_list>(strSql, location_data.Location_ID);

                            // An existing Location_ID is updated in place; otherwise
                            // InsertOrReplace adds the row.
                            if (location_exists_list.Count > 0)
                            {
                                CoreLog.debug("classUser_Manager Sync_User_Data sync update Location " + location_data.Location_ID);
                                CoreDB.Update(location_data);
                            }
                            else
                            {
                                CoreLog.debug("classUser_Manager Sync_User_Data sync insert Location " + location_data.Location_ID);
                                CoreDB.InsertOrReplace(location_data);
                            }
                        }

                        if (!What_Has_Changed_List.Contains("location_list"))
                        {
                            What_Has_Changed_List.Add("location_list");
                        }
                    }


                    // Just notification when there are new messages to show by content update function
                    if (What_Has_Changed_List.Count > 0)
                    {
                        // Sync_Change false keeps Content_Updated from starting another sync.
                        // Returning true then signals to Content_Updated that the change keys have
                        // already been processed.
                        DependencyService.Get<CoreWSM.interfaces.IList_Data_Manager>().Content_Updated(What_Has_Changed_List, false);
                        return true;
                    }

                }
                catch (Exception ex)
                {
                    // Deletions and upserts made before the exception stay in the database.
                    // However, no Content_Updated refresh is sent for them, and the method returns
                    // false.
                    CoreExceptionHandler.SentryException(ex, true);
                }

            }

            return false;
        }



        public void User_Has_Login()
        {
        }

        public void User_Has_Logout()
        {
        }



    }
}
