/*
 * Page model behind a location list screen and its sort-settings screen, exposing bindable
 * visibility flags, sort choices and commands. The list itself is not stored here but read through
 * from the shared global page model. The constructor subscribes to that model's PropertyChanged,
 * and a list change is forwarded to this object's bindings before the empty-hint and list flags
 * are recomputed. Dispose must be called to detach that handler. Commands navigate between menu
 * entries, mark all active location rows for deletion, and save the chosen sort settings before
 * asking the global model to resort.
 */
namespace VELLELIA.ic_pagemodel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using Xamarin.Forms;
    using Xamarin.Essentials;

    using SQLite;

    using CoreWSM.helper;
    using CoreWSM.debug;
    using CoreWSM.viewmodel;
    using CoreWSM.interfaces;

    using VELLELIA.ic_db;
    using VELLELIA.ic_viewmodel;

    public class Pagemodel_Location : INotifyPropertyChanged
    {
        private bool Initialized = false;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        /// <summary>
        /// Assigns and notifies only when the default equality comparer sees a change, so setting a
        /// flag to false twice raises one event. newValue must not be null, because it is logged
        /// with ToString before the comparison.
        /// </summary>
        protected void SetPropertyField<T>(string propertyName, ref T field, T newValue)
        {
            CoreLog.debug("Pagemodel_Location " + "SetPropertyField" + " " + propertyName + " " + newValue.ToString());
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Removes the handler added in the constructor. Without this call the global instance
        /// keeps a reference to this object and keeps pushing list changes into it.
        /// </summary>
        public void Dispose()
        {
            Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged -= this.Global_PropertyChanged;
        }

        public Pagemodel_Location()
        {
            if (Initialized == true) return;

            Initialized = true;

            CoreLog.debug("Pagemodel_Location " + "init");

            // Subscribing before the first check means a list change after construction updates
            // the flags. The check below sets them for the list as it is now.
            Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged += this.Global_PropertyChanged;

            Location_List_Sorted_List_Check();
        }

        /// <summary>
        /// Only the list property name is acted on, and other global changes are ignored. Any
        /// exception is caught and passed to CoreExceptionHandler.SentryException, so none escapes
        /// this async void handler.
        /// </summary>
        private async void Global_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CoreLog.debug("Pagemodel_Location " + "Global_PropertyChanged" + " " + e.PropertyName);
                switch (e.PropertyName)
                {
                    case "Location_List_Sorted_List":
                        // Raised first so bound views read the global list again, then the
                        // visibility flags are brought in line with its new count.
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_List_Sorted_List"));
                        Location_List_Sorted_List_Check();
                        break;
                }
            }
            catch (Exception e_) { CoreExceptionHandler.SentryException(e_); }
        }

        /// <summary>
        /// Keeps exactly one of the two flags true. A count of 0 shows the empty hint and hides the
        /// list, and 3 rows do the opposite.
        /// </summary>
        public void Location_List_Sorted_List_Check()
        {
            if (Location_List_Sorted_List.Count > 0)
            {
                Location_Is_Empty_Visible = false;
                Location_List_Visible = true;
            }
            else
            {
                Location_Is_Empty_Visible = true;
                Location_List_Visible = false;
            }
        }

        private bool location_List_Visible;
        public bool Location_List_Visible
        {
            get
            {
                return location_List_Visible;
            }
            set
            {
                SetPropertyField("Location_List_Visible", ref location_List_Visible, value);
            }
        }

        private bool location_Is_Empty_Visible;
        public bool Location_Is_Empty_Visible
        {
            get
            {
                return location_Is_Empty_Visible;
            }
            set
            {
                SetPropertyField("Location_Is_Empty_Visible", ref location_Is_Empty_Visible, value);
            }
        }

        /// <summary>
        /// Has no backing field, so every read returns whatever list the global instance holds at
        /// that moment. Views learn of changes only through the event forwarded in
        /// Global_PropertyChanged.
        /// </summary>
        public List<viewmodelLocation_List_Row> Location_List_Sorted_List
        {
            get { return Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_Sorted_List; }
        }

        // Commands
        public ICommand Location_Entry_Add_Command
        {
            get
            {
                // Each read of the property builds a new Command instance.
                return new Command(() =>
                {
                    // Navigation to the entry page happens before Location_Entry_Add_Show is
                    // called on its page model.
                    CoreWSM.CoreMenu.Navigate_To("menu_location_entry");
                    Pagemodel_Holder.Pagemodel_Location_Entry_Instance.Location_Entry_Add_Show();
                });
            }
        }
        public ICommand Location_Resort_Command
        {
            get
            {
                return new Command(() =>
                {
                    CoreWSM.CoreMenu.Navigate_To("menu_location_settings");
                });
            }
        }

        public ICommand Location_Delete_All_Do_Command
        {
            get
            {
                return new Command(() =>
                {
                    try
                    {
                        Boolean Ret = CoreWSM.CoreAlert.Dialog(CoreWSM.helper.Translator.Instance["Delete_All_Location_Entries"], CoreWSM.helper.Translator.Instance["Delete_All_Location_Entries_Shure"], CoreWSM.helper.Translator.Instance["Yes"], CoreWSM.helper.Translator.Instance["No"]);
                        // Only a true result from the Yes/No dialog goes on to change rows.
                        if (Ret)
                        {
                            // Only rows whose server status is "Active" are selected. Rows already
                            // marked for deletion are left as they are.
                            var List_Location_Current = CoreWSM.CoreDB.Query<table_location_list>("select * from location_list where Location_Status_For_Server=? order by Location_Insert_DateTime ASC", "Active");
                            foreach (var Entity_Location in List_Location_Current)
                            {
                                // Rows stay in the table; their status is changed to "Delete" and
                                // the last sync time is reset to DateTime.MinValue, and each row
                                // is written back separately.
                                Entity_Location.Location_Status_For_Server = "Delete";
                                Entity_Location.Location_Last_Server_Sync_DateTime = System.DateTime.MinValue;
                                CoreWSM.CoreDB.Update(Entity_Location);
                            }
                            // Tells the list data manager that the location_list table changed,
                            // once after all rows are updated rather than once per row.
                            DependencyService.Get<IList_Data_Manager>().Content_Updated(new List<string> { "location_list" }, true);
                        }
                    }
                    catch(Exception e_) { CoreExceptionHandler.SentryException(e_); }
                });
            }
        }

        // Location_Sort_List
        public List<CoreWSM.viewmodel.viewmodelKV> Location_Sort_List
        {
            get { return ic_appsys.ConfigProject.Location_Sort_List; }
        }

        private CoreWSM.viewmodel.viewmodelKV location_Sort_Selected;
        public CoreWSM.viewmodel.viewmodelKV Location_Sort_Selected
        {
            // Resolved lazily on first read. If the stored "Location_Sort_Key" is blank, or names
            // a key not in the list so Find returns null, the first configured entry is used. The
            // configured list must therefore hold at least one entry.
            get
            {
                if (location_Sort_Selected == null)
                {
                    if (!string.IsNullOrWhiteSpace(CoreWSM.CoreRun.Get<string>("Location_Sort_Key")))
                    {
                        location_Sort_Selected = ic_appsys.ConfigProject.Location_Sort_List.Find(x => x.Key == CoreWSM.CoreRun.Get<string>("Location_Sort_Key"));
                    }
                    if (location_Sort_Selected == null)
                    {
                        location_Sort_Selected = ic_appsys.ConfigProject.Location_Sort_List[0];
                    }
                }
                return location_Sort_Selected;
            }
            // Only the in-memory field changes here, with no notification and no storage. The
            // stored key is written by the save command.
            set
            {
                location_Sort_Selected = value;
            }
        }

        // Location_Sorting_List
        public List<CoreWSM.viewmodel.viewmodelKV> Location_Sorting_List
        {
            get { return ic_appsys.ConfigProject.Location_Sorting_List; }
        }

        private CoreWSM.viewmodel.viewmodelKV location_Sorting_Selected;
        public CoreWSM.viewmodel.viewmodelKV Location_Sorting_Selected
        {
            // Same lazy fallback as the sort key, using the stored "Location_Sorting" value and
            // the first entry of the sorting list.
            get
            {
                if (location_Sorting_Selected == null)
                {
                    if (!string.IsNullOrWhiteSpace(CoreWSM.CoreRun.Get<string>("Location_Sorting")))
                    {
                        location_Sorting_Selected = ic_appsys.ConfigProject.Location_Sorting_List.Find(x => x.Key == CoreWSM.CoreRun.Get<string>("Location_Sorting"));
                    }
                    if (location_Sorting_Selected == null)
                    {
                        location_Sorting_Selected = ic_appsys.ConfigProject.Location_Sorting_List[0];
                    }
                }
                return location_Sorting_Selected;
            }
            set
            {
                location_Sorting_Selected = value;
            }
        }


        public ICommand Location_Settings_Cancel_Command
        {
            get
            {
                return new Command(() =>
                {
                    // Leaves the settings screen without saving. Any selection already set stays
                    // in this instance's fields.
                    CoreWSM.CoreMenu.Remove_Last();
                });
            }
        }

        public ICommand Location_Settings_Save_Command
        {
            get
            {
                return new Command(() =>
                {
                    // The getters fall back to the first entries, so a key is saved even when the
                    // user changed nothing. Both keys are saved before the global model is asked
                    // to resort, and only then is the menu entry removed.
                    CoreWSM.CoreRun.Save("Location_Sort_Key", Location_Sort_Selected.Key);
                    CoreWSM.CoreRun.Save("Location_Sorting", Location_Sorting_Selected.Key);
                    Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_Resorted_List();
                    CoreWSM.CoreMenu.Remove_Last();
                });
            }
        }

    }


}
