/*
 * Two page models back a main location screen and a sun and moon list screen, and both read their
 * state from the shared Pagemodel_Holder.Pagemodel_Global_Instance. Each constructor subscribes to
 * the global instance's PropertyChanged, and its Dispose removes that handler. Dispose must be
 * called when the page goes away, or the global instance keeps the page model reachable and keeps
 * forwarding events to it. Incoming global property names become PropertyChanged events on the
 * page model, and one global name often fans out to every derived property a view binds to. Most
 * getters read through to the global instance or its current location row and fall back to an
 * empty or default value when no location is selected, while the commands navigate, open a layer,
 * delegate to global commands, or step the working day or selected year.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.helper;
using VELLELIA.ic_viewmodel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VELLELIA.ic_pagemodel
{
    /// <summary>
    /// Exposes the current location row of the global page model as bindable text, image and date
    /// values, and keeps its own PropertyChanged in step with the global one.
    /// </summary>
    public class Pagemodel_Main : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts false for every new instance, so the guarded block in the constructor runs once
        /// per constructed page model.
        /// </summary>
        private bool Initialized = false;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the event to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation.
        /// </summary>
        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value differs under the default equality comparer;
        /// assigning the same value again writes nothing and notifies no one.
        /// </summary>
        protected void SetPropertyField<T>(string propertyName, ref T field, T newValue)
        {
            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;
                this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Removes the handler added in the constructor; without this call the global instance
        /// holds a reference to this object through its event.
        /// </summary>
        public void Dispose() {
            Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged -= Global_PropertyChanged;
        }
        public Pagemodel_Main() {
     
            if (!Initialized)
            {
                Initialized = true;
                CoreLog.debug("Pagemodel_Main init");

                // Subscribes before the check and the refresh below, so any change notification
                // the refresh raises after this point reaches Global_PropertyChanged.
                Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged += Global_PropertyChanged;
                // Sets Location_Change_Visible from the list count as it stands now, since no
                // change event has arrived yet.
                Location_List_OC_Check();


                // When CoreRun.Is_First_Started is false, the page model keeps whatever location
                // the global instance already holds and triggers no refresh.
                if (CoreRun.Is_First_Started) {
                    CoreLog.debug("Pagemodel_Main CoreRun.Is_First_Started true");
                    
                    Pagemodel_Holder.Pagemodel_Global_Instance.Check_Refresh_Location.Execute(null);
                }
            }

         }

        /// <summary>
        /// Only the names listed in the switch are handled, and all other names are ignored.
        /// Exceptions go to CoreExceptionHandler.SentryException, so a failing handler does not
        /// escape into the code that raised the global event.
        /// </summary>
        private async void Global_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CoreLog.debug("Pagemodel_Main Global_PropertyChanged " + e.PropertyName);

                switch (e.PropertyName)
                {
                    // The list changed, so the button that switches locations may need to appear
                    // or disappear.
                    case "Location_List_OC":
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_List_OC"));
                        Location_List_OC_Check();
                        break;

                    // Every property below derives from Location_Now and is re-announced so
                    // bindings re-read it; a new derived property that views bind to needs its
                    // name added here, in the Location_Datetime_Work setter and in both day-step
                    // commands.
                    case "Location_Now":
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Now"));

                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Name_Text"));

                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work"));        
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work_Text")); 
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Latitude_Longitude_Text"));
                                 
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunrise_Text"));
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunset_Text"));
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_SunlightDuration_Text"));

                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonrise_Text"));
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonset_Text"));
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonlightDuration_Text"));
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Image"));
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Phase"));

                        // The notice values are re-announced only on a location change, not in the
                        // Location_Datetime_Work setter or the day-step commands.
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Notice_Visible"));
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Notice"));

                        break;

                    case "Use_Phone_Timezone":
                        OnPropertyChanged(new PropertyChangedEventArgs("Use_Phone_Timezone"));

                        break;

                }

            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }       
        }

        /// <summary>
        /// Backing field for Location_Change_Visible; inside this class it is set only by
        /// Location_List_OC_Check.
        /// </summary>
        bool location_Change_Visible;
        public bool Location_Change_Visible
        {
            get { return location_Change_Visible; }
            set { SetPropertyField("Location_Change_Visible", ref location_Change_Visible, value); }
        }

        /// <summary>
        /// Shows the location switch only when there is something to switch to: a count of 2 or
        /// more gives true, while 0 or 1 gives false.
        /// </summary>
        public void Location_List_OC_Check()
        {
            if (Pagemodel_Holder.Pagemodel_Global_Instance.Location_List_OC.Count > 1)
            {
                Location_Change_Visible = true;
            } else {
                Location_Change_Visible = false;
            }
        }
        /// <summary>
        /// Each read of a command property returns a new Command instance; this one navigates to
        /// the location entry menu and then asks the entry page model to show its add form.
        /// </summary>
        public ICommand Location_Entry_Add_Command
        {
            get
            {
                return new Command(() =>
                {
                    CoreMenu.Navigate_To("menu_location_entry");
                    Pagemodel_Holder.Pagemodel_Location_Entry_Instance.Location_Entry_Add_Show();
                    return;
              
                });
            }
        }

        public ICommand Location_Change_Command
        {
            get
            {
                return new Command(() =>
                {
                    CoreViewmodel.CoreLayerNavigation_Instance.Open(new ic_layer.layerLocation_Change());
                    return;
                });
            }
        }

        /// <summary>
        /// Opens the same location change layer as Location_Change_Command.
        /// </summary>
        public ICommand Location_Datetime_Work_Command
        {
            get
            {
                return new Command(() =>
                {
                    CoreViewmodel.CoreLayerNavigation_Instance.Open(new ic_layer.layerLocation_Change());
                    return;
                });
            }
        }

        /// <summary>
        /// Reads and writes through to the global instance; a null assignment is ignored, so a
        /// binding cannot clear the current location from here.
        /// </summary>
        public viewmodelLocation_List_Row Location_Now
        {
            get
            {
                return Pagemodel_Holder.Pagemodel_Global_Instance.Location_Now;
            }
            set
            {
                if (value != null)
                {
                    Pagemodel_Holder.Pagemodel_Global_Instance.Location_Now = value;
                }
            }
        }

        public string Location_Name_Text
        {
            get
            {
                // Falls back to the translated "No_Location" text when there is no current
                // location.
                if (Location_Now != null) { 
                    return Location_Now.Location_Name_Text; } else {
                    return Translator.Instance["No_Location"]; 
                };
            }
        }

        public string Location_Latitude_Longitude_Text
        {
            get
            {
                // Joins latitude and longitude with a slash in the current culture's number
                // format, so 48.5 and 9.25 give "48.5/9.25", or "48,5/9,25" under a culture with a
                // decimal comma.
                if (Location_Now != null) { 
                    return Location_Now.Location_Latitude.ToString() + "/" + Location_Now.Location_Longitude.ToString();} else {
                    return ""; 
                };
            }
        }

        /// <summary>
        /// Without a location the value is the start of the current day from CoreClock, so a date
        /// picker still has a value to show.
        /// </summary>
        public DateTime Location_Datetime_Work
        {
            get
            {
                if (Location_Now != null)
                {
                    return Location_Now.Location_Datetime_Work;
                }
                else
                {
                    return CoreWSM.DateTimeExtension.StartOfTheDay(CoreWSM.CoreClock.DateTimeNow());
                }
            }
            // Assignments are cut back to the start of their day, so a picked value at 14:30 is
            // stored as 00:00 of that day; with no current location the assignment is dropped and
            // nothing is notified.
            set
            {
                if (Location_Now != null)
                {
                    Location_Now.Location_Datetime_Work = CoreWSM.DateTimeExtension.StartOfTheDay(value);

                    // The date is changed on the row object itself and not through the global
                    // instance, so this page model announces every dependent property here.
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_Now"));

                    OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work_Text"));

                    OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunrise_Text"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunset_Text"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_SunlightDuration_Text"));

                    OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonrise_Text"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonset_Text"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonlightDuration_Text"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Image"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Phase"));
                }
            }
        }
        /// <summary>
        /// Without a location the text comes from CoreClock.getDate for the current clock time
        /// instead of from a row.
        /// </summary>
        public string Location_Datetime_Work_Text
        {
            get
            {
                if (Location_Now != null) {
                    return Location_Now.Location_Datetime_Work_Text;
                } 
                else
                {       
                    return CoreWSM.CoreClock.getDate(CoreWSM.CoreClock.DateTimeNow());;
                }
                
            }
        }

        /// <summary>
        /// Moves the working date of the current location back one day, so a date at 00:00 becomes
        /// 00:00 of the previous day; with no location the dispatched action does nothing.
        /// </summary>
        public ICommand Loction_Date_Minus_Command
        {
            get
            {
                return new Command(() =>
                {
                    // The day step runs on the main thread, since the PropertyChanged events below
                    // reach bound views.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        CoreLog.debug("Pagemodel_Main Loction_Date_Minus_Command");

                        if (Location_Now != null)
                        {
                            // AddDays keeps the time of day, so StartOfTheDay is applied again to
                            // keep the stored value at midnight even if it was set elsewhere
                            // without being cut back.
                            Location_Now.Location_Datetime_Work = CoreWSM.DateTimeExtension.StartOfTheDay(Location_Now.Location_Datetime_Work.AddDays(-1));

                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Now"));

                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work"));        
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work_Text"));           
                        
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunrise_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunset_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_SunlightDuration_Text"));

                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonrise_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonset_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonlightDuration_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Image"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Phase"));
                        }
                    });
                });
            }
        }
        

        /// <summary>
        /// Mirrors Loction_Date_Minus_Command but moves the working date forward one day, with the
        /// same main-thread dispatch and the same notifications.
        /// </summary>
        public ICommand Loction_Date_Plus_Command
        {
            get
            {
                return new Command(() =>
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        CoreLog.debug("Pagemodel_Main Loction_Date_Plus_Command");

                        if (Location_Now != null) {
                            Location_Now.Location_Datetime_Work = CoreWSM.DateTimeExtension.StartOfTheDay(Location_Now.Location_Datetime_Work.AddDays(+1));

                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Now"));

                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Datetime_Work_Text"));           
                        
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunrise_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Sunset_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_SunlightDuration_Text"));

                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonrise_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_Moonset_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonlightDuration_Text"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Image"));
                            OnPropertyChanged(new PropertyChangedEventArgs("Location_MoonTimes_Phase"));
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Passes through to the global setting; the change notification for it arrives through
        /// Global_PropertyChanged under the same name.
        /// </summary>
        public bool Use_Phone_Timezone
        {
             get   { 
                return Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone;
             }
            set
            {
                Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone = value;
            }
        }

        
        /// <summary>
        /// Delegates to the global instance's command and reads that command property again on
        /// every execution.
        /// </summary>
        public ICommand Use_Phone_Timezone_Change_Command
        {
            get
            {
                return new Command(() =>
                {
                   Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone_Change_Command.Execute(null);
                });
            }
        }

        /// <summary>
        /// Read-only pass-through; neither page model raises a change event for Phone_Timezone, so
        /// bindings read it only when they attach or re-read.
        /// </summary>
        public string Phone_Timezone
        {
            get
            {
                return Pagemodel_Holder.Pagemodel_Global_Instance.Phone_Timezone;
            }
        }

        /// <summary>
        /// This getter and the sun and moon getters below read the current row and return an empty
        /// string when there is no location.
        /// </summary>
        public string Location_Sunrise_Text
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_Sunrise_Text; } else {  return ""; };
            }
        }

        public string Location_Sunset_Text
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_Sunset_Text; } else {  return ""; };
            }
        }

        public string Location_SunlightDuration_Text
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_SunlightDuration_Text; } else { return ""; };             
            }
        }

        public string Location_Moonrise_Text
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_Moonrise_Text; } else { return ""; };
            }
        }

        public string Location_Moonset_Text
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_Moonset_Text; } else { return ""; };
            }
        }

        public string Location_MoonlightDuration_Text
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_MoonlightDuration_Text; } else { return ""; };
            }
        }

        /// <summary>
        /// Without a location a fixed moon phase image file is shown instead of an empty value.
        /// </summary>
        public ImageSource Location_MoonTimes_Image
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_MoonTimes_Image; } else { return ImageSource.FromFile("mondphase_14.png"); };
            }
        }

        public string Location_MoonTimes_Phase
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_MoonTimes_Phase; } else { return ""; };
            }
        }


        public string Location_Notice
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_Notice; } else { return ""; };
            }
        }

        /// <summary>
        /// Hidden when there is no current location.
        /// </summary>
        public bool Location_Notice_Visible
        {
            get
            {
                if (Location_Now != null) { return Location_Now.Location_Notice_Visible; }
                return false;
            }
        }

        /// <summary>
        /// Runs the same global location refresh that the constructor triggers on first start.
        /// </summary>
        public ICommand Check_Refresh_Location_Command
        {
            get
            {
                return new Command(() =>
                {
                    Pagemodel_Holder.Pagemodel_Global_Instance.Check_Refresh_Location.Execute(null);
                    return;
                });
            }
        }
        
        public ICommand Open_Sun_List_Command
        {
            get
            {
                return new Command(() =>
                {
                    CoreMenu.Navigate_To("menu_sun_list");
                    return;
                });
            }
        }

        public ICommand Open_Moon_List_Command
        {
            get
            {
                return new Command(() =>
                {
                    CoreMenu.Navigate_To("menu_moon_list");
                    return;
                });
            }
        }
    }


    /// <summary>
    /// Backs a yearly sun and moon list: it holds the displayed year label, forwards list and
    /// timezone changes from the global instance, and asks the global instance to rebuild the list
    /// when the location or year changes.
    /// </summary>
    public class Pagemodel_SunMoon_List : INotifyPropertyChanged
    {
        private bool Initialized = false;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, e);
            }
        }

        /// <summary>
        /// Logs every attempted assignment, unchanged ones included, before the equality check
        /// decides whether to notify.
        /// </summary>
        protected void SetPropertyField<T>(string propertyName, ref T field, T newValue)
        {
            CoreLog.debug("Pagemodel_SunMoon_List SetPropertyField " + propertyName + " " + newValue.ToString());

            if (!EqualityComparer<T>.Default.Equals(field, newValue))
            {
                field = newValue;
                this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose() {
            Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged -= Global_PropertyChanged;
        }
     
        /// <summary>
        /// Backing field of List_Year_Name; it starts empty and is replaced in the constructor.
        /// </summary>
        string list_Year_Name = "";

        public Pagemodel_SunMoon_List()
        {
            if (!Initialized)
            {
                Initialized = true;
                CoreLog.debug("Pagemodel_SunMoon_List init");
     
                // The year is read from CoreRun before the first refresh, and the refresh runs
                // before the subscription. Change notifications raised during this first refresh
                // are therefore not forwarded by this instance, but a binding still reads
                // SunMoon_List_OC when it attaches.
                List_Year_Name = CoreRun.Get<int>("Selected_Year").ToString();
                Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_SunMoon_List();
                Pagemodel_Holder.Pagemodel_Global_Instance.PropertyChanged += Global_PropertyChanged;
            }
        }

        private async void Global_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CoreLog.debug("Pagemodel_SunMoon_List Global_PropertyChanged " + e.PropertyName);

                switch (e.PropertyName)
                {
                    // A new location makes the rows for the selected year stale, so the global
                    // list is rebuilt; if the rebuild raises SunMoon_List_OC, the next case
                    // forwards it.
                    case "Location_Now":
                        OnPropertyChanged(new PropertyChangedEventArgs("Location_Now"));
                        Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_SunMoon_List();

                        break;

                    case "SunMoon_List_OC":
                        OnPropertyChanged(new PropertyChangedEventArgs("SunMoon_List_OC"));

                        break;

                    case "Use_Phone_Timezone":
                        OnPropertyChanged(new PropertyChangedEventArgs("Use_Phone_Timezone"));

                        break;
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

        public bool Use_Phone_Timezone
        {
            get
            {
                return Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone;
            }
            set
            {
                Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone = value;
            }
        }


        public ICommand Use_Phone_Timezone_Change_Command
        {
            get
            {
                return new Command(() =>
                {
                   Pagemodel_Holder.Pagemodel_Global_Instance.Use_Phone_Timezone_Change_Command.Execute(null);
                });
            }
        }

        public string Phone_Timezone
        {
            get
            {
                return Pagemodel_Holder.Pagemodel_Global_Instance.Phone_Timezone;
            }
        }

        /// <summary>
        /// Year shown above the list, as the decimal string of the selected year.
        /// </summary>
        public string List_Year_Name
        {
            get { return list_Year_Name; }
            set { SetPropertyField("List_Year_Name", ref list_Year_Name, value); }
        }

        /// <summary>
        /// Moves the selected year back by one: if CoreRun reports N, then N-1 is written to
        /// App_Cache_Data_Selected_Year and the label is taken from that stored value. The work
        /// runs in a thread-pool task, so the command returns at once.
        /// </summary>
        public ICommand Selected_Year_Minus_Command
        {
            get
            {
                return new Command(() =>
                {
                    Task.Run(async () =>
                    {
                        VELLELIA.ic_appsys.ProjectViewmodel.CoreRun_Storage_Project_Instance.App_Cache_Data_Selected_Year = CoreRun.Get<int>("Selected_Year") - 1;
                        List_Year_Name = VELLELIA.ic_appsys.ProjectViewmodel.CoreRun_Storage_Project_Instance.App_Cache_Data_Selected_Year.ToString();


                        // The list is rebuilt on the worker thread and then once more on the main
                        // thread through BeginInvokeOnMainThread.
                        Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_SunMoon_List();

                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_SunMoon_List();
                        });

                    });
                });
            }
        }

        /// <summary>
        /// Same as Selected_Year_Minus_Command but writes N+1, with the same worker-thread and
        /// main-thread rebuilds.
        /// </summary>
        public ICommand Selected_Year_Plus_Command
        {
            get
            {
                return new Command(() =>
                {
                    Task.Run(async () =>
                    {
                        VELLELIA.ic_appsys.ProjectViewmodel.CoreRun_Storage_Project_Instance.App_Cache_Data_Selected_Year = CoreRun.Get<int>("Selected_Year") + 1;
                        List_Year_Name = VELLELIA.ic_appsys.ProjectViewmodel.CoreRun_Storage_Project_Instance.App_Cache_Data_Selected_Year.ToString();



                        Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_SunMoon_List();

                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            Pagemodel_Holder.Pagemodel_Global_Instance.Refresh_SunMoon_List();
                        });
                    });
                });
            }
        }


        /// <summary>
        /// Exposes the global collection object itself, so item changes reach the view through the
        /// collection's own CollectionChanged and a replaced collection arrives through the
        /// forwarded SunMoon_List_OC event.
        /// </summary>
        public ObservableCollection<viewmodelSunMoon_List_Row> SunMoon_List_OC
        {
            get { return Pagemodel_Holder.Pagemodel_Global_Instance.SunMoon_List_OC; }
        }
    }
}
