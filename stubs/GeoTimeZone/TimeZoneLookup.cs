// Stand-in for the GeoTimeZone package (not served by the registry here): the IANA zone of a
// position, taken as the zone whose reference point in the system's tzdata table (zone.tab)
// lies nearest, else Etc/GMT±N from the longitude.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GeoTimeZone
{
    public class TimeZoneResult
    {
        public TimeZoneResult(string result) { Result = result; }
        public string Result { get; }
    }

    public static class TimeZoneLookup
    {
        public static TimeZoneResult GetTimeZone(double latitude, double longitude)
        {
            Zone_Table.Row nearest = Zone_Table.Rows.OrderBy(row => Zone_Table.Distance_Km(latitude, longitude, row.Latitude, row.Longitude)).FirstOrDefault();
            if (nearest != null) return new TimeZoneResult(nearest.Zone);

            // Etc zones count the other way round: Etc/GMT-1 is one hour east of Greenwich.
            int hours = (int)Math.Round(longitude / 15);
            return new TimeZoneResult(hours == 0 ? "Etc/GMT" : "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours));
        }
    }

    /// <summary>The rows of zone.tab: country code, reference point and zone; shared with the geocoding stand-in.</summary>
    public static class Zone_Table
    {
        public class Row
        {
            public string Country_Code;
            public double Latitude;
            public double Longitude;
            public string Zone;
            /// <summary>The last part of the zone name, e.g. "New York" for America/New_York.</summary>
            public string City => Zone.Substring(Zone.LastIndexOf('/') + 1).Replace('_', ' ');
        }

        static List<Row> rows;

        public static List<Row> Rows => rows ?? (rows = Read("/usr/share/zoneinfo/zone.tab"));

        static List<Row> Read(string path)
        {
            var result = new List<Row>();
            if (!File.Exists(path)) return result;
            foreach (string line in File.ReadLines(path))
            {
                if (line.StartsWith("#")) continue;
                string[] columns = line.Split('\t');
                if (columns.Length < 3) continue;
                // ISO 6709: ±DDMM±DDDMM or ±DDMMSS±DDDMMSS
                string coordinates = columns[1];
                int split = coordinates.IndexOfAny(new[] { '+', '-' }, 1);
                result.Add(new Row
                {
                    Country_Code = columns[0],
                    Latitude = Degrees(coordinates.Substring(0, split), 2),
                    Longitude = Degrees(coordinates.Substring(split), 3),
                    Zone = columns[2]
                });
            }
            return result;
        }

        static double Degrees(string text, int degree_digits)
        {
            double sign = text[0] == '-' ? -1 : 1;
            string digits = text.Substring(1);
            double value = int.Parse(digits.Substring(0, degree_digits), CultureInfo.InvariantCulture)
                + int.Parse(digits.Substring(degree_digits, 2), CultureInfo.InvariantCulture) / 60.0;
            if (digits.Length > degree_digits + 2)
                value += int.Parse(digits.Substring(degree_digits + 2, 2), CultureInfo.InvariantCulture) / 3600.0;
            return sign * value;
        }

        public static double Distance_Km(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double radians = Math.PI / 180;
            double a = Math.Pow(Math.Sin((latitude2 - latitude1) * radians / 2), 2)
                + Math.Cos(latitude1 * radians) * Math.Cos(latitude2 * radians) * Math.Pow(Math.Sin((longitude2 - longitude1) * radians / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }
}
