/*
 * Holds the state of the form for adding or editing one saved place and writes the result to the
 * location_list table. Callers first run Location_Entry_Add_Show or Location_Entry_Edit_Show,
 * which fill the text entries, set the title and the add and edit flags, and raise the
 * Location_Clear and Location_Changed signals. The add, edit and delete methods then check or
 * confirm the input, write the row through CoreDB, announce a "location_list" content update and
 * navigate back. Coordinates are kept as text: they are formatted with ToString() from a GPS fix,
 * a geocoder result or the stored row, and parsed with CoreValue.ParseDouble on save. At
 * construction a permission check starts a one-off position lookup that fills in the coordinates
 * when no place is being edited.
 */
namespace VELLELIA.ic_pagemodel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Xamarin.Forms;
    using Xamarin.Essentials;

    using CoreWSM.helper;
    using CoreWSM.debug;

    using VELLELIA.ic_db;
    using VELLELIA.ic_viewmodel;

    /// <summary>
    /// Backs the add and edit form for one saved place. Location_List_Row_Data is the edit target:
    /// null means add mode, otherwise Edit and Delete act on its Table_Location_To_Edit_Data.
    /// </summary>
    public class Pagemodel_Location_Entry : INotifyPropertyChanged
    {
        private bool Initialized = false;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Every raised name is logged first, including the Location_Changed and Location_Clear
            // signals, which are not properties.
            CoreLog.debug("Pagemodel_Location_Entry " + "OnPropertyChanged" + " " + e.PropertyName);
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        /// <summary>
        /// Raises PropertyChanged only when the value differs.
        /// </summary>
        protected void SetPropertyField<T>(string propertyName, ref T field, T newValue)
        {
            // For the string entries this compares by value, so writing the same text again raises
            // nothing. For Location_Places_List it compares list references, so only a new list
            // instance raises a change, and items added to the current list do not.
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;
                OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            
        }


        /// <summary>
        /// Set by Location_Entry_Edit_Show and cleared on add, cancel and delete.
        /// </summary>
        public viewmodelLocation_List_Row Location_List_Row_Data;

        // Start
        public Pagemodel_Location_Entry()
        {
            if (Initialized == true) return;

            Initialized = true;

            CoreLog.debug("Pagemodel_Location_Entry " + "init");

            // The task is not awaited, so the constructor returns before the permission request
            // and the position lookup finish.
            CoreWSM.CorePermissionCheck.CheckAndRequest(CoreWSM.CorePermission.Location, Check_Refresh_Location_Start);
        }



        // Location
        public void Location_Changed()
        {
            // Location_Changed and Location_Clear are not properties. Their names reach
            // PropertyChanged subscribers as signals, such as moving or clearing the map pin.
            OnPropertyChanged(new PropertyChangedEventArgs("Location_Changed"));
        }

        /// <summary>
        /// Raised without any value check, so each call reaches subscribers even when nothing
        /// changed.
        /// </summary>
        public void Location_Clear()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Location_Clear"));
        }

        /// <summary>
        /// Passed to CorePermissionCheck.CheckAndRequest by the constructor. Being private, it is
        /// not reachable from bindings.
        /// </summary>
        private ICommand Check_Refresh_Location_Start
        {
            get
            {
                // The command body only queues the real work on the main thread and returns at
                // once; the lookup and geocoding run later inside that queued callback.
                return new Command(async () =>
                {

                    // Marshals to the main thread, since the entry properties set below raise
                    // PropertyChanged to bound views.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {

                        try
                        {
                            // Medium accuracy with a one-second timeout. A null result, or a
                            // place being edited, leaves the entries unchanged.
                            var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(1));
                            Location location = await Geolocation.GetLocationAsync(request);

                            // The edit target is checked only after the fix arrives, so a user who
                            // has opened a place for editing in the meantime keeps that place's
                            // coordinates.
                            if (location != null && Location_List_Row_Data == null)
                            {
                                // ToString() uses the current culture, so the decimal separator
                                // follows the device settings.
                                Location_Latitude_Entry = location.Latitude.ToString();
                                Location_Longitude_Entry = location.Longitude.ToString();

                                // GetPlacemarks
                                IEnumerable<Placemark> placemarks = await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude);
                                // With a null result or an empty sequence, placemark is null and
                                // the block below is skipped; Location_Changed is still raised for
                                // the new coordinates.
                                var placemark = placemarks?.FirstOrDefault();
                                if (placemark != null)
                                {
                                    // Update street and city
                                    var Thoroughfare = placemark.Thoroughfare + " " + placemark.SubThoroughfare;
                                    var Locality = placemark.PostalCode + " " + placemark.Locality;
                                    var CountryCode = placemark.CountryCode;
                                }
                                // Raised after both entries are set, so listeners read the new
                                // pair.
                                Location_Changed();
                            }
                        }
                        catch (FeatureNotSupportedException fnsEx)
                        {
                            // Every exception here is reported and swallowed; nothing rethrows out
                            // of the main-thread callback.
                            CoreExceptionHandler.SentryException(fnsEx, true);
                        }
                        catch (FeatureNotEnabledException fneEx)
                        {
                            CoreExceptionHandler.SentryException(fneEx, true);
                        }
                        catch (PermissionException pEx)
                        {
                            CoreExceptionHandler.SentryException(pEx, true);
                        }
                        catch (Exception Ex)
                        {
                            CoreExceptionHandler.SentryException(Ex, true);
                        }
                    });

                });
            }
        }

        /// <summary>
        /// Read from the Translator once, when the instance is built, so it is in the language
        /// active at that moment until Add_Show or Edit_Show sets it again.
        /// </summary>
        private string location_Entry_Form_Title_Text = CoreWSM.helper.Translator.Instance["Add_New_Location"];
        public string Location_Entry_Form_Title_Text
        {
            get
            {
                return location_Entry_Form_Title_Text;
            }
            set
            {
                SetPropertyField("Location_Entry_Form_Title_Text", ref location_Entry_Form_Title_Text, value);
            }
        }


        private string location_Name_Entry = "";
        public string Location_Name_Entry
        {
            get
            {
                return location_Name_Entry;
            }
            set
            {
                SetPropertyField("Location_Name_Entry", ref location_Name_Entry, value);
            }
        }


        /// <summary>
        /// The address typed for Location_Address_Entry_Go_Command; it is not stored in the table
        /// row.
        /// </summary>
        private string location_Address_Entry = "";
        public string Location_Address_Entry
        {
            get
            {
                return location_Address_Entry;
            }
            set
            {
                SetPropertyField("Location_Address_Entry", ref location_Address_Entry, value);
            }
        }
        /// <summary>
        /// Resolves the typed address to coordinates and moves the pin, without changing the name
        /// or the notice.
        /// </summary>
        public ICommand Location_Address_Entry_Go_Command
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        // Only the first geocoding match is used; with no match nothing changes.
                        var location = 
                            (await Geocoding.GetLocationsAsync(Location_Address_Entry)).FirstOrDefault();

                        // An address the geocoder cannot resolve, or an empty list from it, leaves
                        // both coordinates as they were and raises no signal.
                        if (location == null) return;

                        // Both coordinates are set before Location_Changed is raised.
                        Location_Latitude_Entry = location.Latitude.ToString();
                        Location_Longitude_Entry = location.Longitude.ToString();

                        // Update location pin
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Changed"));
                    }
                    catch (Exception Ex)
                    {
                        CoreExceptionHandler.SentryException(Ex, true);
                    }
                });
            }
        }

        // Location_Places
        // Location_Places_Visible
        private bool location_Places_Visible;
        /// <summary>
        /// The Location_Places flags and list are plain bound state. Each is raised under its own
        /// name through SetPropertyField and changes only when a caller sets it.
        /// </summary>
        public bool Location_Places_Visible
        {
            get
            {
                return location_Places_Visible;
            }
            set
            {
                SetPropertyField("Location_Places_Visible", ref location_Places_Visible, value);
            }
        }

        // Location_Places_Spinner_Running
        private bool location_Places_Spinner_Running;
        public bool Location_Places_Spinner_Running
        {
            get
            {
                return location_Places_Spinner_Running;
            }
            set
            {
                SetPropertyField("Location_Places_Spinner_Running", ref location_Places_Spinner_Running, value);
            }
        }

        // Location_Places_Spinner_Visible
        private bool location_Places_Spinner_Visible;
        public bool Location_Places_Spinner_Visible
        {
            get
            {
                return location_Places_Spinner_Visible;
            }
            set
            {
                SetPropertyField("Location_Places_Spinner_Visible", ref location_Places_Spinner_Visible, value);
            }
        }

        // Location_Places_List_Visible
        private bool location_Places_List_Visible;
        public bool Location_Places_List_Visible
        {
            get
            {
                return location_Places_List_Visible;
            }
            set
            {
                SetPropertyField("Location_Places_List_Visible", ref location_Places_List_Visible, value);
            }
        }

        //Location_Places_List
        private List<SearchPlaces.AutoCompletePrediction> location_Places_List;

        public List<SearchPlaces.AutoCompletePrediction> Location_Places_List
        {
            get
            {
                return location_Places_List;
            }
            set
            {
                SetPropertyField("Location_Places_List", ref location_Places_List, value);
            }
        }


        /// <summary>
        /// Add_Show resets both coordinate entries to an empty text, which the IsDec check in Add
        /// and Edit rejects until a number is entered.
        /// </summary>
        private string location_Latitude_Entry = "0";
        public string Location_Latitude_Entry
        {
            get
            {
                return location_Latitude_Entry;
            }
            set
            {
                SetPropertyField("Location_Latitude_Entry", ref location_Latitude_Entry, value);
            }
        }


        private string location_Longitude_Entry = "";
        public string Location_Longitude_Entry
        {
            get
            {
                return location_Longitude_Entry;
            }
            set
            {
                SetPropertyField("Location_Longitude_Entry", ref location_Longitude_Entry, value);
            }
        }


        private string location_Notice_Entry = "";
        public string Location_Notice_Entry
        {
            get
            {
                return location_Notice_Entry;
            }
            set
            {
                SetPropertyField("Location_Notice_Entry", ref location_Notice_Entry, value);
            }
        }


        // Commands
        public ICommand Location_Entry_Add_Show_Command
        {
            // The commands below wrap the public methods of the same name, so a view and code such
            // as the entry page or the screenshot filler take the same path.
            get
            {
                return new Command(() =>
                {
                    Location_Entry_Add_Show();
                });
            }
        }

        public ICommand Location_Entry_Add_Do_Command
        {
            get
            {
                return new Command(() =>
                {
                    Location_Entry_Add();
                });
            }
        }


        public ICommand Location_Entry_Edit_Do_Command
        {
            get
            {
                return new Command(() =>
                {
                    Location_Entry_Edit();
                });
            }
        }


        /// <summary>
        /// Leaves without writing anything; the text entries keep their values until the next
        /// Add_Show or Edit_Show overwrites them.
        /// </summary>
        public ICommand Location_Entry_Edit_Cancel_Command
        {
            get
            {
                return new Command(() =>
                {
                    // Clear the edit target before leaving, so Edit and Delete no longer refer to
                    // the old row.
                    Location_List_Row_Data = null;
                    CoreWSM.CoreViewmodel.CoreNavigation_Instance.Remove_Last();
                });
            }
        }

        public ICommand Location_Entry_Delete_Do_Command
        {
            get
            {
                return new Command(() =>
                {
                    Location_Entry_Delete();
                });
            }
        }

        // Location_Entry_Form_Is_Add_Visible
        private bool location_Entry_Form_Is_Add_Visible;
        /// <summary>
        /// Add_Show and Edit_Show keep this flag and the edit flag opposite. Both stay false, their
        /// defaults, until one of the two has run.
        /// </summary>
        public bool Location_Entry_Form_Is_Add_Visible
        {
            get
            {
                return location_Entry_Form_Is_Add_Visible;
            }
            set
            {
                SetPropertyField("Location_Entry_Form_Is_Add_Visible", ref location_Entry_Form_Is_Add_Visible, value);
            }
        }

        // Location_Entry_Form_Is_Edit_Visible
        private bool location_Entry_Form_Is_Edit_Visible;
        public bool Location_Entry_Form_Is_Edit_Visible
        {
            get
            {
                return location_Entry_Form_Is_Edit_Visible;
            }
            set
            {
                SetPropertyField("Location_Entry_Form_Is_Edit_Visible", ref location_Entry_Form_Is_Edit_Visible, value);
            }
        }

        // location_Entry_List_Box_Visible
        private bool location_Entry_List_Box_Visible = true;
        /// <summary>
        /// Starts as true, and nothing in this class changes it.
        /// </summary>
        public bool Location_Entry_List_Box_Visible
        {
            get
            {
                return location_Entry_List_Box_Visible;
            }
            set
            {
                SetPropertyField("Location_Entry_List_Box_Visible", ref location_Entry_List_Box_Visible, value);
            }
        }


        // List_Entry
        public ObservableCollection<viewmodelLocation_List_Row> Location_List_OC
        {
            // Returns the global instance's collection.
            get { return Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC; }
        }


        // Functions
        public void Location_Entry_Delete()
        {
            // Soft-deletes the place in Location_List_Row_Data after a confirmation dialog.
            CoreLog.debug("Pagemodel_Location_Entry " + "Location_Entry_Delete" + " start");
            try
            {
                string Error_Module = "";

                // With no edit target, the command does nothing.
                if (Location_List_Row_Data != null && Error_Module == "")
                {

                    Boolean Ret = CoreWSM.CoreAlert.Dialog(CoreWSM.helper.Translator.Instance["Are_You_Sure"], CoreWSM.helper.Translator.Instance["Location_Entry_Sure_Text"], CoreWSM.helper.Translator.Instance["Yes"], CoreWSM.helper.Translator.Instance["No"]);

                    // Dialog returns the choice as a bool. On No, nothing is written and the form
                    // stays open with its edit target.
                    if (Ret)
                    {
                        // Soft delete: status Delete and a MinValue last sync time keep the row
                        // locally and mark it for the next server sync.
                        Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Status_For_Server = "Delete";
                        Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Last_Server_Sync_DateTime = System.DateTime.MinValue;
                        CoreWSM.CoreDB.Update(Location_List_Row_Data.Table_Location_To_Edit_Data);
                        // Cleared before navigating back, so the closed form holds no reference to
                        // the deleted row.
                        Location_List_Row_Data = null;
                        CoreWSM.CoreRun.Call_Stats("New_Location_Delete");
                        // Announced after the row is written, so that whatever reacts to the
                        // "location_list" key sees the Delete status.
                        DependencyService.Get<CoreWSM.interfaces.IList_Data_Manager>().Content_Updated(new List<string> { "location_list" }, true);
                        CoreWSM.CoreViewmodel.CoreNavigation_Instance.Remove_Last();
                    }

                }
                else if (Error_Module != "")
                {
                    CoreWSM.CoreAlert.Dialog(Error_Module.Substring(1, Error_Module.Length - 1));
                }



            }
            catch (Exception e_) { CoreExceptionHandler.SentryException(e_, true); }
        }

        /// <summary>
        /// Puts the form in add mode. It must run before Location_Entry_Add, or the form still
        /// holds the values of the last place shown.
        /// </summary>
        public void Location_Entry_Add_Show()
        {
            CoreLog.debug("Pagemodel_Location_Entry " + "Location_Entry_Add_Show" + " start");
            try
            {
                // A null edit target means add mode.
                Location_List_Row_Data = null;
                Location_Entry_Form_Title_Text = CoreWSM.helper.Translator.Instance["Add_New_Location"];
                // Entries that are already empty raise no change here, because SetPropertyField
                // compares values; the two signals below are raised every time.
                Location_Name_Entry = "";
                Location_Latitude_Entry = "";
                Location_Longitude_Entry = "";
                // Clear is raised before Changed, so listeners first drop the old state and then
                // read the new coordinates.
                Location_Clear();
                Location_Changed();
                Location_Notice_Entry = "";
                Location_Entry_Form_Is_Add_Visible = true;
                Location_Entry_Form_Is_Edit_Visible = false;
            }
            catch (Exception e_) { CoreExceptionHandler.SentryException(e_, true); }

        }

        /// <summary>
        /// Puts the form in edit mode for one list row. Its Table_Location_To_Edit_Data is later
        /// changed in place by Location_Entry_Edit and Location_Entry_Delete.
        /// </summary>
        public void Location_Entry_Edit_Show(viewmodelLocation_List_Row Location_Entry_List_Data_In)
        {
            CoreLog.debug("Pagemodel_Location_Entry " + "Location_Entry_Edit_Show" + " start");
            try
            {
                // The argument must not be null and must carry Table_Location_To_Edit_Data.
                // Otherwise the exception is reported and the form keeps partly updated values.
                Location_List_Row_Data = Location_Entry_List_Data_In;
                Location_Entry_Form_Title_Text = CoreWSM.helper.Translator.Instance["Location_Entry_Edit"];
                Location_Name_Entry = Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Name;
                // Stored doubles are turned into text with the current culture, the same way as a
                // GPS fix, so the entries look the same whatever their source.
                Location_Latitude_Entry = Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Latitude.ToString();
                Location_Longitude_Entry = Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Longitude.ToString();
                Location_Clear();
                Location_Changed();
                Location_Notice_Entry = Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Notice;
                Location_Entry_Form_Is_Add_Visible = false;
                Location_Entry_Form_Is_Edit_Visible = true;
            }
            catch (Exception e_) { CoreExceptionHandler.SentryException(e_, true); }

        }

        /// <summary>
        /// Checks the entries, then inserts a new Active row, or shows every problem found in a
        /// single dialog.
        /// </summary>
        public void Location_Entry_Add()
        {

            try
            {
                // Logs the raw latitude text together with the result of IsDec on it.
                CoreLog.debug("Pagemodel_Location_Entry " + "Location_Entry_Add" + " start " + Location_Latitude_Entry + " " + CoreWSM.CoreValue.IsDec(Location_Latitude_Entry));
                // Data Checkup
                string Error_Module = "";
                // Every problem is collected before deciding, so one dialog can list them all.
                if (string.IsNullOrWhiteSpace(Location_Name_Entry)) { Error_Module = Error_Module + "\n" + CoreWSM.helper.Translator.Instance["Error_Location_Name_Empty"]; }
                // The same message key serves both this non-numeric case and the range checks
                // below.
                if (!CoreWSM.CoreValue.IsDec(Location_Latitude_Entry) || !CoreWSM.CoreValue.IsDec(Location_Longitude_Entry))
                {
                    // Example: name "" and latitude "abc" build "\nName_Empty\nNot_Numeric" (as
                    // translated texts), and the dialog shows two lines. When either coordinate is
                    // not numeric, the range checks below are skipped, so no number is parsed from
                    // bad text.
                    Error_Module = Error_Module + "\n" + CoreWSM.helper.Translator.Instance["Error_Location_Longitude_Not_Numeric"];
                }
                else
                {
                    double Coordinate;
                    // Each coordinate is checked on its own. Latitude "91" with longitude "200"
                    // adds the same message twice, so the dialog repeats that line.
                    Coordinate = CoreWSM.CoreValue.ParseDouble(Location_Latitude_Entry);
                    // Bounds are inclusive: 90 and -180 pass, while 90.5 or 180.1 are rejected.
                    if (Coordinate < -90 || Coordinate > 90)
                    {
                        Error_Module = Error_Module + "\n" + CoreWSM.helper.Translator.Instance["Error_Location_Longitude_Not_Numeric"];
                    }

                    // Longitude has its own range, -180 to 180 inclusive. Example: "-180" passes,
                    // while "-180.5" adds the message.
                    Coordinate = CoreWSM.CoreValue.ParseDouble(Location_Longitude_Entry);
                    if (Coordinate < -180 || Coordinate > 180)
                    {
                        Error_Module = Error_Module + "\n" + CoreWSM.helper.Translator.Instance["Error_Location_Longitude_Not_Numeric"];
                    }

                }

                // Location_Last_Update_DateTime and Location_Last_Server_Sync_DateTime are left
                // unset, so they keep default(DateTime), which is DateTime.MinValue. Location_ID
                // is left at 0 for the AutoIncrement key.
                if (string.IsNullOrWhiteSpace(Error_Module))
                {
                    // Data Insert
                    table_location_list New_Data_Instance = new table_location_list()
                    {
                        // db structure
                        Location_Hash_For_Server = CoreWSM.CoreMaster.SyncHash(),
                        Location_Name = Location_Name_Entry,
                        Location_Latitude = CoreWSM.CoreValue.ParseDouble(Location_Latitude_Entry),
                        Location_Longitude = CoreWSM.CoreValue.ParseDouble(Location_Longitude_Entry),
                        Location_Notice = Location_Notice_Entry,
                        Location_Insert_DateTime = CoreWSM.CoreClock.DateTimeNow(),
                        Location_Status_For_Server = "Active"
                    };
                    // Insert, then refresh the global list, then leave the form. A failed insert
                    // throws before navigation, so the form stays open.
                    CoreWSM.CoreDB.Insert(New_Data_Instance);
                    // These steps run only after Insert returns, so an exception from Insert goes
                    // to the catch and skips the stats call, the update and the navigation.
                    CoreWSM.CoreRun.Call_Stats("New_Location_Add");
                    DependencyService.Get<CoreWSM.interfaces.IList_Data_Manager>().Content_Updated(new List<string> { "location_list" }, true);
                    CoreWSM.CoreViewmodel.CoreNavigation_Instance.Remove_Last();
                }
                else
                {
                    // Each message starts with a newline, and dropping the first character removes
                    // only the leading one. Two errors stored as "\nA\nB" are shown as "A\nB".
                    CoreWSM.CoreAlert.Dialog(Error_Module.Substring(1, Error_Module.Length - 1));
                }

            }
            catch (Exception e_) { CoreExceptionHandler.SentryException(e_, true); }

        }


        /// <summary>
        /// Checks the same rules as Location_Entry_Add and then writes the changes into the edit
        /// target's table row. It reaches that row through Location_List_Row_Data, which
        /// Location_Entry_Edit_Show sets; while it is null, valid input throws inside the try and
        /// the exception is reported.
        /// </summary>
        public void Location_Entry_Edit()
        {
            try
            {
                CoreLog.debug("Pagemodel_Location_Entry " + "Location_Entry_Edit" + " start");
                // Data Checkup
                string Error_Module = "";
                // Each entry is checked again on save, since any of them may have changed after
                // Edit_Show filled them in.
                if (string.IsNullOrWhiteSpace(Location_Name_Entry)) { Error_Module = Error_Module + "\n" + CoreWSM.helper.Translator.Instance["Error_Location_Name_Empty"]; }
                // Short-circuit evaluation means ParseDouble runs only when both texts pass IsDec.
                // Math.Abs gives the same inclusive bounds as in Add: 90 and -90 pass, 90.5 fails.
                // Unlike Add, all coordinate faults add the message only once.
                if (!CoreWSM.CoreValue.IsDec(Location_Latitude_Entry) || !CoreWSM.CoreValue.IsDec(Location_Longitude_Entry) || Math.Abs(CoreWSM.CoreValue.ParseDouble(Location_Latitude_Entry)) > 90 || Math.Abs(CoreWSM.CoreValue.ParseDouble(Location_Longitude_Entry)) > 180) { Error_Module = Error_Module + "\n" + CoreWSM.helper.Translator.Instance["Error_Location_Longitude_Not_Numeric"]; }

                // Location_List_Row_Data must be set here; the edit form is opened through
                // Location_Entry_Edit_Show.
                if (string.IsNullOrWhiteSpace(Error_Module))
                {
                    // Data Edit
                    Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Name = Location_Name_Entry;
                    // Location_Insert_DateTime, Location_Hash_For_Server and the status are not
                    // touched, so an edited row keeps its place in a sort by date added.
                    Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Latitude = CoreWSM.CoreValue.ParseDouble(Location_Latitude_Entry);
                    Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Longitude = CoreWSM.CoreValue.ParseDouble(Location_Longitude_Entry);
                    Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Notice = Location_Notice_Entry;

                    // A new update time plus a MinValue last sync time mark the edited row for the
                    // next server sync.
                    Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Last_Update_DateTime = CoreWSM.CoreClock.DateTimeNow();
                    Location_List_Row_Data.Table_Location_To_Edit_Data.Location_Last_Server_Sync_DateTime = System.DateTime.MinValue;

                    // The table object was changed in place above, so it keeps the new values even
                    // if Update throws.
                    CoreWSM.CoreDB.Update(Location_List_Row_Data.Table_Location_To_Edit_Data);
                    // Same order as in Add: stats, the "location_list" announcement, then leaving
                    // the form. The edit target is not cleared here; the next Add_Show or
                    // Edit_Show replaces it.
                    CoreWSM.CoreRun.Call_Stats("New_Location_Edit");
                    DependencyService.Get<CoreWSM.interfaces.IList_Data_Manager>().Content_Updated(new List<string> { "location_list" }, true);
                    CoreWSM.CoreViewmodel.CoreNavigation_Instance.Remove_Last();
                }
                else
                {
                    CoreWSM.CoreAlert.Dialog(Error_Module.Substring(1, Error_Module.Length - 1));
                }

            }
            catch (Exception e_) { CoreExceptionHandler.SentryException(e_, true); }
        }

    }


}
