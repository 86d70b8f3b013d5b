// Stand-in for the SunCalcNet package (not available from the package registry here), written for
// this project. Real astronomy: sunrise, solar noon and sunset of the local solar day at the given
// longitude, iterated on the hour angle; the sun's centre at -0.833 deg altitude counts as the horizon.
using System;
using System.Collections.Generic;
using SunCalcNet.Model;

namespace SunCalcNet
{
    public static class SunCalc
    {
        const double Horizon = -0.833;
        const double SiderealRate = 360.98564736629; // hour-angle degrees per day

        public static IEnumerable<SunPhase> GetSunPhases(DateTime date, double lat, double lng)
        {
            var result = new List<SunPhase>();
            double noon = Astro.Days(Astro.DayStart(date)) + 0.5 - lng / 360.0;
            for (int i = 0; i < 4; i++)
                noon -= HourAngle(noon, lng, out _) / SiderealRate;
            double? rise = Crossing(noon, lat, lng, -1), set = Crossing(noon, lat, lng, +1);
            if (rise.HasValue) result.Add(new SunPhase(SunPhaseName.Sunrise, Astro.FromDays(rise.Value)));
            result.Add(new SunPhase(SunPhaseName.SolarNoon, Astro.FromDays(noon)));
            if (set.HasValue) result.Add(new SunPhase(SunPhaseName.Sunset, Astro.FromDays(set.Value)));
            return result;
        }

        // Hour angle of the sun (degrees, -180..180) at d days since J2000 UT.
        static double HourAngle(double d, double lng, out double dec)
        {
            Astro.Sun(d, out double ra, out dec);
            return Astro.Norm180(Astro.Gmst(d) + lng - ra);
        }

        // Horizon crossing before (sign -1) or after (sign +1) the transit; null if none that day.
        static double? Crossing(double noon, double lat, double lng, int sign)
        {
            double t = noon;
            for (int i = 0; i < 5; i++)
            {
                double h = HourAngle(t, lng, out double dec);
                double cosH0 = (Math.Sin(Horizon * Astro.Rad) - Math.Sin(lat * Astro.Rad) * Math.Sin(dec * Astro.Rad))
                             / (Math.Cos(lat * Astro.Rad) * Math.Cos(dec * Astro.Rad));
                if (cosH0 < -1.0 || cosH0 > 1.0) return null;
                double target = sign * Math.Acos(cosH0) / Astro.Rad;
                t += Astro.Norm180(target - h) / SiderealRate;
            }
            return t;
        }
    }
}
