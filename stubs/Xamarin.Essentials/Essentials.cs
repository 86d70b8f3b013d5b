// Stand-in for the Xamarin.Essentials package: its phone-only parts throw outside a phone, so this
// gives the device's side here. The GPS fix is the position VELLELIA_GPS names ("lat,lon"), none
// when unset; geocoding is a small gazetteer over the cities of the system's zone.tab;
// permission requests go to the activity and are answered through its OnRequestPermissionsResult;
// the app data folder is the one VELLELIA_DATA names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using GeoTimeZone;

namespace Xamarin.Essentials
{
    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
    }

    public static class FileSystem
    {
        static string folder;

        /// <summary>The app's data folder for the life of the app: VELLELIA_DATA, else the user's local data folder.</summary>
        public static string AppDataDirectory
        {
            get
            {
                if (folder != null) return folder;
                string named = Environment.GetEnvironmentVariable("VELLELIA_DATA");
                if (string.IsNullOrWhiteSpace(named))
                    named = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VELLELIA");
                Directory.CreateDirectory(named);
                return folder = named;
            }
        }
    }

    public static class Platform
    {
        static Android.App.Activity activity;
        static readonly Dictionary<int, TaskCompletionSource<PermissionStatus>> requests = new Dictionary<int, TaskCompletionSource<PermissionStatus>>();
        static int next_request_code = 1000;

        public static void Init(Android.App.Activity current_activity, Android.OS.Bundle bundle) => activity = current_activity;

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            TaskCompletionSource<PermissionStatus> request;
            lock (requests)
            {
                if (!requests.TryGetValue(requestCode, out request)) return;
                requests.Remove(requestCode);
            }
            request.TrySetResult(grantResults.Length > 0 && grantResults.All(g => g == Android.Content.PM.Permission.Granted)
                ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        internal static Task<PermissionStatus> Request(string[] permissions)
        {
            if (activity == null) throw new PermissionException("Platform.Init was not called with the current activity");
            var request = new TaskCompletionSource<PermissionStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
            int code;
            lock (requests) { code = next_request_code++; requests[code] = request; }
            activity.RequestPermissions(permissions, code);
            return request.Task;
        }
    }

    public static class Permissions
    {
        static readonly HashSet<Type> granted = new HashSet<Type>();

        public abstract class BasePermission
        {
            internal abstract string[] Android_Permissions { get; }

            public Task<PermissionStatus> CheckStatusAsync()
            {
                // Gives Denied until RequestAsync has granted this permission type during the run,
                // unlike Xamarin.Essentials, which asks Android for the current status.
                lock (granted) return Task.FromResult(granted.Contains(GetType()) ? PermissionStatus.Granted : PermissionStatus.Denied);
            }

            public async Task<PermissionStatus> RequestAsync()
            {
                // Always sends a request to the activity, unlike Xamarin.Essentials, which on
                // Android returns Granted at once when the permission is already held.
                PermissionStatus status = await Platform.Request(Android_Permissions);
                lock (granted)
                {
                    if (status == PermissionStatus.Granted) granted.Add(GetType());
                    else granted.Remove(GetType());
                }
                return status;
            }
        }

        public class LocationWhenInUse : BasePermission
        {
            internal override string[] Android_Permissions => new[] { "android.permission.ACCESS_COARSE_LOCATION", "android.permission.ACCESS_FINE_LOCATION" };
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The GPS fix: the position VELLELIA_GPS names, null without one; the location permission is needed.</summary>
        public static async Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            // The request's accuracy and timeout are never read in this stub, unlike
            // Xamarin.Essentials, which passes them to the platform's location request.
            if (await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() != PermissionStatus.Granted)
                throw new PermissionException("LocationWhenInUse permission was not granted");
            // A fix takes the receiver a moment.
            await Task.Delay(100);
            string[] parts = (Environment.GetEnvironmentVariable("VELLELIA_GPS") ?? "").Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double latitude)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double longitude))
                return null;
            return new Location(latitude, longitude);
        }
    }

    public class Placemark
    {
        public string CountryCode { get; set; }
        public string Locality { get; set; }
        public string PostalCode { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
    }

    public static class Geocoding
    {
        /// <summary>The cities of the gazetteer that the address names, the longest name first.</summary>
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            IEnumerable<Location> found = Zone_Table.Rows
                .Where(row => Regex.IsMatch(address ?? "", @"(^|\W)" + Regex.Escape(row.City) + @"($|\W)", RegexOptions.IgnoreCase))
                .OrderByDescending(row => row.City.Length)
                .Select(row => new Location(row.Latitude, row.Longitude))
                .ToList();
            return Task.FromResult(found);
        }

        /// <summary>The city of the gazetteer nearest to the position.</summary>
        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            IEnumerable<Placemark> found = Zone_Table.Rows
                .OrderBy(row => Zone_Table.Distance_Km(latitude, longitude, row.Latitude, row.Longitude))
                .Take(1)
                .Select(row => new Placemark { Locality = row.City, CountryCode = row.Country_Code, PostalCode = "", Thoroughfare = "", SubThoroughfare = "" })
                .ToList();
            return Task.FromResult(found);
        }
    }
}
