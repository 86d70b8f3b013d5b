// Stand-in for the maker's CoreWSM framework (not to be had here): clock and date texts in the
// selected language's culture, number parsing and JSON helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using CoreWSM.debug;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace CoreWSM
{
    public enum CoreClockFormat { Date, DateShortAnglo, DateTallWithTime, Time_Short }

    public static class DateTimeExtension
    {
        public static DateTime StartOfTheDay(this DateTime value) => value.Date;
    }

    public static class CoreClock
    {
        static CultureInfo Culture => new CultureInfo(CoreUser.Language_Selected);

        public static DateTime DateTimeNow() => DateTime.Now;

        public static DateTime DateTimeNow(CoreClockFormat format) => DateTime.Now;

        public static string getDate(DateTime value, CoreClockFormat format = CoreClockFormat.Date)
        {
            switch (format)
            {
                case CoreClockFormat.DateShortAnglo: return value.ToString("ddd, d MMM yyyy", Culture);
                case CoreClockFormat.DateTallWithTime: return value.ToString("g", Culture);
                case CoreClockFormat.Time_Short: return value.ToString("t", Culture);
                default: return value.ToString("d", Culture);
            }
        }

        /// <summary>Weekday, day and month.</summary>
        public static string getDateShort(DateTime value, CoreClockFormat format) => value.ToString("ddd, d MMM", Culture);

        public static string getDateUS(DateTime value, CoreClockFormat format) => value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        public static string getTimeShort(DateTime value) => getTimeShort(value, CoreClockFormat.Time_Short, Culture);

        public static string getTimeShort(DateTime value, CoreClockFormat format) => getTimeShort(value, format, Culture);

        public static string getTimeShort(DateTime value, CoreClockFormat format, CultureInfo culture) => value.ToString("t", culture);

        /// <summary>True when the date lies the given number of days or more back.</summary>
        public static bool checkDaysDiffs(DateTime value, CoreClockFormat format, int days) => (DateTime.Now.Date - value.Date).TotalDays >= days;

        /// <summary>Each step ("1D" a day, "1H" an hour) from the start up to the end, both included.</summary>
        public static IEnumerable<DateTime> EachInterval(string interval, DateTime from, DateTime to)
        {
            int count = int.Parse(interval.Substring(0, interval.Length - 1), CultureInfo.InvariantCulture);
            TimeSpan step = interval.EndsWith("H") ? TimeSpan.FromHours(count) : TimeSpan.FromDays(count);
            for (DateTime value = from; value <= to; value += step) yield return value;
        }
    }

    public static class CoreValue
    {
        /// <summary>A decimal number, with "." or "," as the decimal mark.</summary>
        public static bool IsDec(string text) =>
            !string.IsNullOrWhiteSpace(text) && double.TryParse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        public static double ParseDouble(string text) => double.Parse(text.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);

        public static bool InvertBool(bool value) => !value;
    }

    public static class CoreCoding
    {
        public static string SerializeToJson(object value) => JsonConvert.SerializeObject(value);

        public static T Convert<T>(object value)
        {
            if (value is string json) return JsonConvert.DeserializeObject<T>(json);
            return (value as JToken ?? JToken.FromObject(value)).ToObject<T>();
        }
    }

    public enum CorePermission { Location }

    public static class CorePermissionCheck
    {
        /// <summary>Asks for the permission when it is not granted yet; runs the command once it is.</summary>
        public static async Task<PermissionStatus> CheckAndRequest(CorePermission permission, ICommand command)
        {
            try
            {
                PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status != PermissionStatus.Granted) status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                CoreLog.debug("CorePermissionCheck " + permission + " " + status);
                if (status == PermissionStatus.Granted) command?.Execute(null);
                return status;
            }
            catch (Exception exception)
            {
                CoreExceptionHandler.SentryException(exception);
                return PermissionStatus.Unknown;
            }
        }
    }
}
