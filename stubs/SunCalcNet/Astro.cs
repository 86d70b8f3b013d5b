// Stand-in for the SunCalcNet package (not available from the package registry here), written for
// this project. Real astronomy: low-precision solar coordinates (Astronomical Almanac formulas),
// the main periodic terms of the lunar series from Meeus, "Astronomical Algorithms", ch. 47,
// sidereal time, topocentric parallax and standard refraction. Times are UTC.
using System;

namespace SunCalcNet
{
    internal static class Astro
    {
        internal const double Rad = Math.PI / 180.0;
        static readonly DateTime J2000 = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        const double DeltaT = 69.0 / 86400.0; // TT - UT in days, about right for the 2020s

        internal static double Days(DateTime utc) => (utc - J2000).TotalDays;
        internal static DateTime FromDays(double d) => J2000.AddTicks((long)Math.Round(d * TimeSpan.TicksPerDay));
        internal static DateTime DayStart(DateTime date) => new DateTime(date.Year, date.Month, date.Day, 0, 0, 0, DateTimeKind.Utc);
        internal static double Norm360(double x) => ((x % 360.0) + 360.0) % 360.0;
        internal static double Norm180(double x) { x = Norm360(x); return x > 180.0 ? x - 360.0 : x; }

        // Greenwich mean sidereal time in degrees; d = UT days since J2000.0.
        internal static double Gmst(double d) => Norm360(280.46061837 + 360.98564736629 * d);

        static double Obliquity(double d) => 23.439291 - 0.0000003563 * d;

        static void ToEquatorial(double lon, double lat, double d, out double ra, out double dec)
        {
            double e = Obliquity(d) * Rad, l = lon * Rad, b = lat * Rad;
            ra = Norm360(Math.Atan2(Math.Sin(l) * Math.Cos(e) - Math.Tan(b) * Math.Sin(e), Math.Cos(l)) / Rad);
            dec = Math.Asin(Math.Sin(b) * Math.Cos(e) + Math.Cos(b) * Math.Sin(e) * Math.Sin(l)) / Rad;
        }

        // Apparent solar right ascension and declination (degrees), accurate to about 0.01 deg.
        internal static void Sun(double d, out double ra, out double dec)
        {
            double g = Norm360(357.529 + 0.98560028 * d) * Rad;
            double q = 280.459 + 0.98564736 * d;
            double lon = q + 1.915 * Math.Sin(g) + 0.020 * Math.Sin(2 * g);
            ToEquatorial(Norm360(lon), 0.0, d, out ra, out dec);
        }

        // Geocentric lunar right ascension, declination (degrees) and horizontal parallax (degrees).
        internal static void Moon(double d, out double ra, out double dec, out double parallax)
        {
            double T = (d + DeltaT) / 36525.0;
            double Lp = 218.3164477 + 481267.88123421 * T;
            double D = Norm360(297.8501921 + 445267.1114034 * T) * Rad;
            double M = Norm360(357.5291092 + 35999.0502909 * T) * Rad;
            double Mp = Norm360(134.9633964 + 477198.8675055 * T) * Rad;
            double F = Norm360(93.2720950 + 483202.0175233 * T) * Rad;
            double E = 1.0 - 0.002516 * T;

            double sl = 6288774 * Math.Sin(Mp) + 1274027 * Math.Sin(2 * D - Mp) + 658314 * Math.Sin(2 * D)
                + 213618 * Math.Sin(2 * Mp) - 185116 * E * Math.Sin(M) - 114332 * Math.Sin(2 * F)
                + 58793 * Math.Sin(2 * D - 2 * Mp) + 57066 * E * Math.Sin(2 * D - M - Mp) + 53322 * Math.Sin(2 * D + Mp)
                + 45758 * E * Math.Sin(2 * D - M) - 40923 * E * Math.Sin(M - Mp) - 34720 * Math.Sin(D)
                - 30383 * E * Math.Sin(M + Mp) + 15327 * Math.Sin(2 * D - 2 * F) - 12528 * Math.Sin(Mp + 2 * F)
                + 10980 * Math.Sin(Mp - 2 * F) + 10675 * Math.Sin(4 * D - Mp) + 10034 * Math.Sin(3 * Mp)
                + 8548 * Math.Sin(4 * D - 2 * Mp) - 7888 * E * Math.Sin(2 * D + M - Mp) - 6766 * E * Math.Sin(2 * D + M)
                - 5163 * Math.Sin(D - Mp) + 4987 * E * Math.Sin(D + M) + 4036 * E * Math.Sin(2 * D - M + Mp);
            double sb = 5128122 * Math.Sin(F) + 280602 * Math.Sin(Mp + F) + 277693 * Math.Sin(Mp - F)
                + 173237 * Math.Sin(2 * D - F) + 55413 * Math.Sin(2 * D - Mp + F) + 46271 * Math.Sin(2 * D - Mp - F)
                + 32573 * Math.Sin(2 * D + F) + 17198 * Math.Sin(2 * Mp + F) + 9266 * Math.Sin(2 * D + Mp - F)
                + 8822 * Math.Sin(2 * Mp - F) + 8216 * E * Math.Sin(2 * D - M - F) + 4324 * Math.Sin(2 * D - 2 * Mp - F)
                + 4200 * Math.Sin(2 * D + Mp + F);
            double sr = -20905355 * Math.Cos(Mp) - 3699111 * Math.Cos(2 * D - Mp) - 2955968 * Math.Cos(2 * D)
                - 569925 * Math.Cos(2 * Mp) + 48888 * E * Math.Cos(M) - 3149 * Math.Cos(2 * F)
                + 246158 * Math.Cos(2 * D - 2 * Mp) - 152138 * E * Math.Cos(2 * D - M - Mp) - 170733 * Math.Cos(2 * D + Mp)
                - 204586 * E * Math.Cos(2 * D - M) - 129620 * E * Math.Cos(M - Mp) + 108743 * Math.Cos(D)
                + 104755 * E * Math.Cos(M + Mp) + 10321 * Math.Cos(2 * D - 2 * F) + 79661 * Math.Cos(Mp - 2 * F)
                - 34782 * Math.Cos(4 * D - Mp) - 23210 * Math.Cos(3 * Mp) - 21636 * Math.Cos(4 * D - 2 * Mp)
                + 24208 * E * Math.Cos(2 * D + M - Mp) + 30824 * E * Math.Cos(2 * D + M) - 8379 * Math.Cos(D - Mp)
                - 16675 * E * Math.Cos(D + M) - 12831 * E * Math.Cos(2 * D - M + Mp);

            double lon = Norm360(Lp + sl / 1e6), lat = sb / 1e6, distKm = 385000.56 + sr / 1000.0;
            parallax = Math.Asin(6378.14 / distKm) / Rad;
            ToEquatorial(lon, lat, d, out ra, out dec);
        }

        // Altitude (degrees) from hour angle and declination.
        internal static double Altitude(double hourAngle, double dec, double lat) =>
            Math.Asin(Math.Sin(lat * Rad) * Math.Sin(dec * Rad) + Math.Cos(lat * Rad) * Math.Cos(dec * Rad) * Math.Cos(hourAngle * Rad)) / Rad;
    }
}
