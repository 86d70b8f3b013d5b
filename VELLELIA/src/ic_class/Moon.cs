using System;
using CoreWSM.helper;

namespace VELLELIA.ic_class
{
    /// <summary>
    /// The moon's phase from its mean age: the days since the new moon of 2000-01-06 18:14 UTC,
    /// counted in synodic months.
    /// </summary>
    public static class Moon
    {
        private const double Synodic_Month_Days = 29.530588853;

        private static readonly DateTime Known_New_Moon_Utc = new DateTime(2000, 1, 6, 18, 14, 0, DateTimeKind.Utc);

        /// <summary>
        /// Phase names by age; each phase spans an eighth of the month, centred on its point.
        /// </summary>
        private static readonly string[] Phase_Keys =
        {
            "Moon_Phase_New_Moon",
            "Moon_Phase_Waxing_Crescent_Moon",
            "Moon_Phase_First_Quarter_Moon",
            "Moon_Phase_Second_Quarter_Moon",
            "Moon_Phase_Full_Moon",
            "Moon_Phase_Third_Quarter_Moon",
            "Moon_Phase_Last_Quarter_Moon",
            "Moon_Phase_Waning_Moon"
        };

        public class PhaseResult
        {
            /// <summary>
            /// Days since the last new moon, 0 up to 29.53.
            /// </summary>
            public double Age { get; set; }

            /// <summary>
            /// The translated phase name.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// The image of the moon at that age: mondphase_0.png to mondphase_29.png.
            /// </summary>
            public string Graphic { get; set; }
        }

        public static PhaseResult Calculate(DateTime Utc_DateTime, Earth.Hemispheres Hemisphere)
        {
            double Age = (Utc_DateTime - Known_New_Moon_Utc).TotalDays % Synodic_Month_Days;
            if (Age < 0)
            {
                Age += Synodic_Month_Days;
            }

            int Phase_Index = (int)Math.Floor(Age / Synodic_Month_Days * 8 + 0.5) % 8;

            int Image_Day = (int)Math.Floor(Age) % 30;
            if (Hemisphere == Earth.Hemispheres.Southern)
            {
                Image_Day = (30 - Image_Day) % 30;
            }

            return new PhaseResult
            {
                Age = Age,
                Name = Translator.Instance[Phase_Keys[Phase_Index]],
                Graphic = "mondphase_" + Image_Day + ".png"
            };
        }
    }
}
