/*
 * Implements the core library's database hooks for this app. Every hook except DB_Is_Startet only
 * writes a debug log line. Once the database has started, DB_Is_Startet refreshes the global
 * location list, then has the core notification center and user sync check their state, and
 * reports any exception instead of throwing it.
 */
using System;
using CoreWSM;
using CoreWSM.debug;

namespace VELLELIA.ic_service
{
    class classDB_Manager : CoreWSM.interfaces.IDB_Manager
    {
        public void Migrate_DB_Check_Before_Renew()
        {
            CoreLog.debug("classDB_Migration Migrate_DB_Check_Before_Renew");
        }

        public void Migrate_DB_Check_After_Renew()
        {
            CoreLog.debug("classDB_Migration Migrate_DB_Check_After_Renew");
        }
        public void DB_Is_Hardcopy()
        {
            CoreLog.debug("CoreDB IDB_Helper DB_Is_Hardcopy");
        }

        public void Fill_Empty_DB_By_User()
        {
            CoreLog.debug("classDB_Manager Fill_Empty_DB");
        }

        public void Fill_Empty_DB_Force()
        {
            CoreLog.debug("classDB_Manager Fill_Empty_DB_Force");
        }

        public void DB_Is_Startet()
        {
            CoreLog.debug("CoreDB IDB_Manager DB_Is_Startet");
            // The three steps share one try, in this order, so a failure while refreshing the
            // location list skips both the notification check and the sync check.
            try
            {
                //Refresh location list
                VELLELIA.ic_pagemodel.Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_Location_List();
                CoreNotification_Center.Check();
                CoreUserSync.Check_Sync_Init();
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

    }
}
