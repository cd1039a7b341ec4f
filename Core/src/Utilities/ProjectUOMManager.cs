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

        /// <summary>The size of each unit in the base unit of its kind: metres, square metres, cubic metres, pieces, kilograms, hours.</summary>
        private static readonly Dictionary<string, double> mFactors = new Dictionary<string, double>
        {
            { "in", 0.0254 }, { "ft", 0.3048 }, { "ft-in", 0.3048 }, { "yd", 0.9144 }, { "mi", 1609.344 }, { "mm", 0.001 },
            { "cm", 0.01 }, { "m", 1 }, { "km", 1000 }, { "pt", 0.0254 / 72 }, { "twip", 0.0254 / 1440 }, { "ea", 1 },
            { "m2", 1 }, { "ft2", 0.09290304 }, { "yd2", 0.83612736 }, { "m3", 1 }, { "ft3", 0.028316846592 },
            { "yd3", 0.764554857984 }, { "kg", 1 }, { "t", 1000 }, { "lb", 0.45359237 }, { "ton", 907.18474 },
            { "min", 1.0 / 60 }, { "h", 1 }, { "d", 24 }
        };

        /// <summary>The value given in one unit, in another unit of the same kind; NaN when they measure different things.</summary>
        public static double Convert(double value, UnitOfMeasurement from, UnitOfMeasurement to)
        {
            UnitType fromType;
            UnitType toType;
            string fromUnit = UOMStringConverter.ConvertUOMToString(from, UnitType.Unknown, Quantifier.None);
            string toUnit = UOMStringConverter.ConvertUOMToString(to, UnitType.Unknown, Quantifier.None);
            UOMStringConverter.ConvertStringToUOM(fromUnit, out fromType);
            UOMStringConverter.ConvertStringToUOM(toUnit, out toType);
            double fromFactor;
            double toFactor;
            if (fromType != toType || !mFactors.TryGetValue(fromUnit, out fromFactor) || !mFactors.TryGetValue(toUnit, out toFactor))
            {
                return double.NaN;
            }
            return value * fromFactor / toFactor;
        }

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
