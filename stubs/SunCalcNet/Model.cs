// Stand-in for the SunCalcNet package (not available from the package registry here), written for
// this project. Plain result types for SunCalc and MoonCalc.
using System;

namespace SunCalcNet.Model
{
    public class SunPhaseName
    {
        public static readonly SunPhaseName Sunrise = new SunPhaseName("Sunrise");
        public static readonly SunPhaseName Sunset = new SunPhaseName("Sunset");
        public static readonly SunPhaseName SolarNoon = new SunPhaseName("Solar Noon");

        public SunPhaseName(string value) { Value = value; }
        public string Value { get; }
        public override string ToString() => Value;
    }

    public class SunPhase
    {
        public SunPhase(SunPhaseName name, DateTime phaseTime) { Name = name; PhaseTime = phaseTime; }
        public SunPhaseName Name { get; }
        public DateTime PhaseTime { get; }
    }

    public class MoonPhase
    {
        public MoonPhase(DateTime? rise, DateTime? set) { Rise = rise; Set = set; }
        public DateTime? Rise { get; }
        public DateTime? Set { get; }
    }
}
