/*
 * Reacts to change keys reported by the core list-data layer. It may first start a user-data sync,
 * and the sync's result decides whether the keys are handled here. The user manager in this
 * document passes its own keys back into Content_Updated with Sync_Change false, so that nested
 * call does not start another sync. "location_list" refreshes the global location list, and
 * "location_gps_position" also resyncs sun and moon notifications in the background.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.manager;
using VELLELIA.ic_pagemodel;
using Xamarin.Forms;

namespace VELLELIA.ic_service
{
    class classList_Data_Manager : CoreWSM.interfaces.IList_Data_Manager
    {
        /// <summary>
        /// Render the site content list new (if the user switch to an other list, or if the list content has changed)
        /// </summary>
        public void Content_Updated(List<string> What_Has_Changed_List, bool Sync_Change = true)
        {
            // Stays true when no sync runs: Sync_Change is false, or no user is logged in (User_ID
            // not above 0). In that case the keys are processed directly.
            bool Do_Sync_User_Data = true;

            try
            {

                if (What_Has_Changed_List.Count > 0)
                {
                    if (Sync_Change && CoreRun.Get<int>("User_ID") > 0)
                    {
                        // Sync_User_Data returns true only after it has already sent its own
                        // change list through Content_Updated. Its result, passed through
                        // InvertBool, decides whether this call still processes the keys.
                        Do_Sync_User_Data = CoreValue.InvertBool(DependencyService.Get<CoreWSM.interfaces.IUser_Manager>().Sync_User_Data());
                    }


                    if (Do_Sync_User_Data)
                    {
                        foreach (string What_Has_Changed in What_Has_Changed_List)
                        {
                            // Keys are matched exactly; any other key is ignored.
                            switch (What_Has_Changed)
                            {
                                case "location_list":
                                    Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_Location_List();
                                    break;

                                case "location_gps_position":
                                    Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_Location_List();

                                    // The task is not awaited, so the method returns before the
                                    // resync finishes, and an exception inside the task does not
                                    // reach the catch below.
                                    Task.Run(async () => // <- marked async
                                    {
                                        CoreNotification_Manager.Resync_Type_Notification("Location_GPS_SunMoon");
                                    });

                                    break;


                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }

        }


    }
}
