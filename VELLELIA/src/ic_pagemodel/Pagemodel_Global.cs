using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using CoreWSM;
using CoreWSM.debug;
using CoreWSM.helper;
using CoreWSM.interfaces;
using VELLELIA.ic_db;
using VELLELIA.ic_viewmodel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VELLELIA.ic_pagemodel
{
    /// <summary>
    /// The state every page shares: the places, the one shown, the yearly sun and moon list and
    /// the phone timezone switch. Each change is raised under the property's name, which the
    /// page models listen for.
    /// </summary>
    public class Pagemodel_Global : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The current position and its place name, once the GPS gave one; its row (Location_ID 0)
        /// is built on each refresh. The last fix is kept in the settings, so a new app process
        /// starts with it.
        /// </summary>
        private Location Location_GPS;

        private string Location_GPS_Name;

        #region Locations
        private ObservableCollection<viewmodelLocation_List_Row> location_List_OC = new ObservableCollection<viewmodelLocation_List_Row>();
        /// <summary>
        /// The current position first, when known, then the saved places with status Active.
        /// </summary>
        public ObservableCollection<viewmodelLocation_List_Row> Location_List_OC
        {
            get { return location_List_OC; }
        }

        private List<viewmodelLocation_List_Row> location_List_Sorted_List = new List<viewmodelLocation_List_Row>();
        /// <summary>
        /// The saved places, sorted by the saved sort key and direction.
        /// </summary>
        public List<viewmodelLocation_List_Row> Location_List_Sorted_List
        {
            get { return location_List_Sorted_List; }
        }

        private viewmodelLocation_List_Row location_Now;
        public viewmodelLocation_List_Row Location_Now
        {
            get { return location_Now; }
            set
            {
                location_Now = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Location_Now"));
            }
        }

        /// <summary>
        /// Reads the places anew. The place shown stays shown, with its working date; when it is
        /// gone, or nothing was shown, the first place is shown.
        /// </summary>
        public void Refresh_Location_List()
        {
            CoreLog.debug("Pagemodel_Global Refresh_Location_List");

            try
            {
                ObservableCollection<viewmodelLocation_List_Row> Location_List_New = new ObservableCollection<viewmodelLocation_List_Row>();
                if (Location_GPS == null && CoreRun.Get<string>("Location_GPS_Name") != "")
                {
                    Location_GPS_Name = CoreRun.Get<string>("Location_GPS_Name");
                    Location_GPS = new Location(CoreRun.Get<double>("Location_GPS_Latitude"), CoreRun.Get<double>("Location_GPS_Longitude"));
                }
                if (Location_GPS != null)
                {
                    // Built anew like the saved rows, so its texts follow the language.
                    Location_List_New.Add(new viewmodelLocation_List_Row(Location_GPS_Name, Location_GPS.Latitude, Location_GPS.Longitude));
                }
                foreach (table_location_list Location_Data in CoreDB.Query<table_location_list>("select * from location_list where Location_Status_For_Server=?", "Active"))
                {
                    Location_List_New.Add(new viewmodelLocation_List_Row(Location_Data));
                }

                location_List_OC = Location_List_New;
                OnPropertyChanged(new PropertyChangedEventArgs("Location_List_OC"));
                Location_List_Resorted_List();

                viewmodelLocation_List_Row Location_Shown = location_List_OC.FirstOrDefault(x => Location_Now != null && x.Location_ID == Location_Now.Location_ID) ?? location_List_OC.FirstOrDefault();
                if (Location_Shown != Location_Now)
                {
                    if (Location_Shown != null && Location_Now != null)
                    {
                        Location_Shown.Location_Datetime_Work = Location_Now.Location_Datetime_Work;
                    }
                    Location_Now = Location_Shown;
                }
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }

        public void Location_List_Resorted_List()
        {
            IEnumerable<viewmodelLocation_List_Row> Location_Saved_List = location_List_OC.Where(x => x.Location_ID > 0);
            bool Descending = CoreRun.Get<string>("Location_Sorting") == "DESC";

            if (CoreRun.Get<string>("Location_Sort_Key") == "Location_Insert_DateTime")
            {
                location_List_Sorted_List = (Descending ? Location_Saved_List.OrderByDescending(x => x.Location_Insert_DateTime) : Location_Saved_List.OrderBy(x => x.Location_Insert_DateTime)).ToList();
            }
            else
            {
                location_List_Sorted_List = (Descending ? Location_Saved_List.OrderByDescending(x => x.Location_Name, StringComparer.CurrentCultureIgnoreCase) : Location_Saved_List.OrderBy(x => x.Location_Name, StringComparer.CurrentCultureIgnoreCase)).ToList();
            }
            OnPropertyChanged(new PropertyChangedEventArgs("Location_List_Sorted_List"));
        }

        /// <summary>
        /// Asks for the location permission, then reads the position. Without a fix things stay as
        /// they were.
        /// </summary>
        public ICommand Check_Refresh_Location
        {
            get
            {
                return new Command(() =>
                {
                    CorePermissionCheck.CheckAndRequest(CorePermission.Location, Refresh_Location_GPS);
                });
            }
        }

        private ICommand Refresh_Location_GPS
        {
            get
            {
                return new Command(async () =>
                {
                    try
                    {
                        Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
                        CoreLog.debug("Pagemodel_Global Refresh_Location_GPS " + (location == null ? "no fix" : location.Latitude + " " + location.Longitude));
                        if (location == null) return;

                        Placemark placemark = (await Geocoding.GetPlacemarksAsync(location.Latitude, location.Longitude))?.FirstOrDefault();
                        Location_GPS_Name = placemark?.Locality ?? Translator.Instance["Location"];
                        Location_GPS = location;
                        CoreRun.Save("Location_GPS_Latitude", location.Latitude);
                        CoreRun.Save("Location_GPS_Longitude", location.Longitude);
                        CoreRun.Save("Location_GPS_Name", Location_GPS_Name);

                        // The position is no user content, so nothing is synced for it.
                        DependencyService.Get<IList_Data_Manager>().Content_Updated(new List<string> { "location_gps_position" }, false);
                    }
                    catch (Exception ex)
                    {
                        CoreExceptionHandler.SentryException(ex, true);
                    }
                });
            }
        }
        #endregion

        #region Timezone
        private bool use_Phone_Timezone;
        /// <summary>
        /// Shows the times in the phone's timezone instead of the place's; a change recalculates
        /// the shown place, and is raised as a change of it, on which the yearly list is rebuilt.
        /// </summary>
        public bool Use_Phone_Timezone
        {
            get { return use_Phone_Timezone; }
            set
            {
                if (use_Phone_Timezone == value) return;
                use_Phone_Timezone = value;

                if (Location_Now != null)
                {
                    Location_Now.Location_Datetime_Work = Location_Now.Location_Datetime_Work;
                }
                OnPropertyChanged(new PropertyChangedEventArgs("Use_Phone_Timezone"));
                OnPropertyChanged(new PropertyChangedEventArgs("Location_Now"));
            }
        }

        public ICommand Use_Phone_Timezone_Change_Command
        {
            get
            {
                return new Command(() =>
                {
                    Use_Phone_Timezone = !Use_Phone_Timezone;
                });
            }
        }

        public string Phone_Timezone
        {
            get { return TimeZoneInfo.Local.DisplayName; }
        }
        #endregion

        #region Sun and moon list
        private ObservableCollection<viewmodelSunMoon_List_Row> sunMoon_List_OC = new ObservableCollection<viewmodelSunMoon_List_Row>();
        public ObservableCollection<viewmodelSunMoon_List_Row> SunMoon_List_OC
        {
            get { return sunMoon_List_OC; }
        }

        /// <summary>
        /// A row for each day of the selected year at the shown place.
        /// </summary>
        public void Refresh_SunMoon_List()
        {
            CoreLog.debug("Pagemodel_Global Refresh_SunMoon_List");

            try
            {
                ObservableCollection<viewmodelSunMoon_List_Row> SunMoon_List_New = new ObservableCollection<viewmodelSunMoon_List_Row>();
                viewmodelLocation_List_Row Location_Shown = Location_Now;
                if (Location_Shown != null)
                {
                    int Selected_Year = CoreRun.Get<int>("Selected_Year");
                    foreach (DateTime Day in CoreClock.EachInterval("1D", new DateTime(Selected_Year, 1, 1), new DateTime(Selected_Year, 12, 31)))
                    {
                        SunMoon_List_New.Add(new viewmodelSunMoon_List_Row(Day, Location_Shown));
                    }
                }
                sunMoon_List_OC = SunMoon_List_New;
                OnPropertyChanged(new PropertyChangedEventArgs("SunMoon_List_OC"));
            }
            catch (Exception ex)
            {
                CoreExceptionHandler.SentryException(ex, true);
            }
        }
        #endregion
    }
}
