// Stand-in for the SunCalcNet package (not available from the package registry here), written for
// this project. Real astronomy: moonrise and moonset (upper limb, with topocentric parallax and
// refraction) within the local solar day at the given longitude, found by sampling and bisection.
using System;
using SunCalcNet.Model;

namespace SunCalcNet
{
    public static class MoonCalc
    {
        const double Refraction = 0.5667;
        const double Step = 10.0 / 1440.0; // 10 minutes in days

        public static MoonPhase GetMoonPhase(DateTime date, double lat, double lng)
        {
            double start = Astro.Days(Astro.DayStart(date)) - lng / 360.0;
            DateTime? rise = null, set = null;
            double prev = Height(start, lat, lng);
            for (int i = 1; i <= 144 && (rise == null || set == null); i++)
            {
                double t = start + i * Step, cur = Height(t, lat, lng);
                if (prev < 0 && cur >= 0 && rise == null) rise = Astro.FromDays(Bisect(t - Step, t, lat, lng));
                if (prev >= 0 && cur < 0 && set == null) set = Astro.FromDays(Bisect(t - Step, t, lat, lng));
                prev = cur;
            }
            return new MoonPhase(rise, set);
        }

        // Topocentric altitude of the upper limb above the refracted horizon (degrees).
        static double Height(double d, double lat, double lng)
        {
            Astro.Moon(d, out double ra, out double dec, out double parallax);
            double h = Astro.Altitude(Astro.Gmst(d) + lng - ra, dec, lat);
            double topo = h - parallax * Math.Cos(h * Astro.Rad);
            return topo + 0.2725 * parallax + Refraction;
        }

        static double Bisect(double a, double b, double lat, double lng)
        {
            bool riseAtA = Height(a, lat, lng) < 0;
            while (b - a > 5.0 / 86400.0)
            {
                double m = (a + b) / 2;
                if ((Height(m, lat, lng) < 0) == riseAtA) a = m; else b = m;
            }
            return (a + b) / 2;
        }
    }
}
