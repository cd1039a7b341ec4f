using System;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>Converts lengths between units through the base unit, the inch.</summary>
    public static class UOMTranslator
    {
        /// <summary>How many inches one of the unit is; 1 for a unit that is not a length.</summary>
        public static double ConversionRateToBaseUnit(UnitOfMeasurement unit)
        {
            switch (unit)
            {
                case UnitOfMeasurement.FootFT:
                case UnitOfMeasurement.FeetAndInches:
                    return 12;
                case UnitOfMeasurement.YardYD:
                    return 36;
                case UnitOfMeasurement.Miles:
                    return 63360;
                case UnitOfMeasurement.MillimeterMM:
                    return 1 / 25.4;
                case UnitOfMeasurement.CentimeterCM:
                    return 1 / 2.54;
                case UnitOfMeasurement.MeterM:
                    return 1000 / 25.4;
                case UnitOfMeasurement.Kilometers:
                    return 1000000 / 25.4;
                case UnitOfMeasurement.Points:
                    return 1.0 / 72;
                case UnitOfMeasurement.Twips:
                    return 1.0 / 1440;
                default:
                    return 1;
            }
        }
    }
}
