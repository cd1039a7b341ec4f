using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Utilities
{
    /// <summary>The units offered in each unit system for each kind of value.</summary>
    public static class ProjectUOMManager
    {
        private static readonly Dictionary<UnitType, UnitOfMeasurement[]> mMetric = new Dictionary<UnitType, UnitOfMeasurement[]>
        {
            { UnitType.Count, new[] { UnitOfMeasurement.EachEA } },
            { UnitType.Length, new[] { UnitOfMeasurement.MeterM, UnitOfMeasurement.CentimeterCM, UnitOfMeasurement.MillimeterMM } },
            { UnitType.Area, new[] { UnitOfMeasurement.SquareMeterM2 } },
            { UnitType.Volume, new[] { UnitOfMeasurement.CubicMeterM3 } },
            { UnitType.Weight, new[] { UnitOfMeasurement.KilogramKG, UnitOfMeasurement.TonneT } },
            { UnitType.Time, new[] { UnitOfMeasurement.HourH, UnitOfMeasurement.MinuteMIN, UnitOfMeasurement.DayD } }
        };

        private static readonly Dictionary<UnitType, UnitOfMeasurement[]> mImperial = new Dictionary<UnitType, UnitOfMeasurement[]>
        {
            { UnitType.Count, new[] { UnitOfMeasurement.EachEA } },
            { UnitType.Length, new[] { UnitOfMeasurement.FootFT, UnitOfMeasurement.InchIN, UnitOfMeasurement.YardYD } },
            { UnitType.Area, new[] { UnitOfMeasurement.SquareFootFT2, UnitOfMeasurement.SquareYardYD2 } },
            { UnitType.Volume, new[] { UnitOfMeasurement.CubicFootFT3, UnitOfMeasurement.CubicYardYD3 } },
            { UnitType.Weight, new[] { UnitOfMeasurement.PoundLB, UnitOfMeasurement.TonTON } },
            { UnitType.Time, new[] { UnitOfMeasurement.HourH, UnitOfMeasurement.MinuteMIN, UnitOfMeasurement.DayD } }
        };

        /// <summary>
        /// The abbreviations of the units of the kind, the default first; for Unknown all the system's units,
        /// for Number none.
        /// </summary>
        public static string[] GetUnit(UnitSystem system, UnitType type)
        {
            return GetUnit(system, new UnitType[] { type });
        }

        /// <summary>The abbreviations of the units of the kinds, each once.</summary>
        public static string[] GetUnit(UnitSystem system, UnitType[] types)
        {
            Dictionary<UnitType, UnitOfMeasurement[]> table = system == UnitSystem.Metric ? mMetric : mImperial;
            List<string> units = new List<string>();
            foreach (UnitType type in types)
            {
                foreach (KeyValuePair<UnitType, UnitOfMeasurement[]> pair in table)
                {
                    if (pair.Key == type || type == UnitType.Unknown)
                    {
                        foreach (UnitOfMeasurement uom in pair.Value)
                        {
                            string unit = UOMStringConverter.ConvertUOMToString(uom, pair.Key, Quantifier.None);
                            if (!units.Contains(unit))
                            {
                                units.Add(unit);
                            }
                        }
                    }
                }
            }
            return units.ToArray();
        }

        /// <summary>The abbreviations of all the units of the system.</summary>
        public static string[] GetAllUnits(UnitSystem system)
        {
            return GetUnit(system, UnitType.Unknown);
        }

        /// <summary>The default unit of the kind in the unit system of the instance's open project (imperial without one).</summary>
        public static UnitOfMeasurement GetDefaultUOM(ITakeoffInstance instance, UnitType type)
        {
            return GetDefaultUOM(instance != null && instance.ActiveProject != null && instance.ActiveProject.IsMetric, type);
        }

        /// <summary>The default unit of the kind in the metric or imperial system; UOMUnknown for a kind without units.</summary>
        public static UnitOfMeasurement GetDefaultUOM(bool metric, UnitType type)
        {
            UnitOfMeasurement[] units;
            return (metric ? mMetric : mImperial).TryGetValue(type, out units) ? units[0] : UnitOfMeasurement.UOMUnknown;
        }
    }
}
