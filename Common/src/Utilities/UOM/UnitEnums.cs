namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>What a unit measures.</summary>
    public enum UnitType
    {
        /// <summary>No unit type: not known, any unit applies.</summary>
        Unknown,
        /// <summary>A plain number.</summary>
        Number,
        /// <summary>A count of pieces.</summary>
        Count,
        /// <summary>A length.</summary>
        Length,
        /// <summary>An area.</summary>
        Area,
        /// <summary>A volume.</summary>
        Volume,
        /// <summary>A weight.</summary>
        Weight,
        /// <summary>A time.</summary>
        Time
    }

    /// <summary>
    /// The units of measurement, named after their abbreviation. The lengths come first in the order of the
    /// drawing unit lists (inches is 1), which turn a list index into a unit.
    /// </summary>
    public enum UnitOfMeasurement
    {
        /// <summary>No unit: not specified or not known.</summary>
        UOMUnknown,
        /// <summary>Inch (in).</summary>
        InchIN,
        /// <summary>Foot (ft).</summary>
        FootFT,
        /// <summary>Feet and inches (ft-in).</summary>
        FeetAndInches,
        /// <summary>Yard (yd).</summary>
        YardYD,
        /// <summary>Mile (mi).</summary>
        Miles,
        /// <summary>Millimetre (mm).</summary>
        MillimeterMM,
        /// <summary>Centimetre (cm).</summary>
        CentimeterCM,
        /// <summary>Metre (m).</summary>
        MeterM,
        /// <summary>Kilometre (km).</summary>
        Kilometers,
        /// <summary>Point, 1/72 inch (pt).</summary>
        Points,
        /// <summary>Twip, 1/1440 inch (twip).</summary>
        Twips,
        /// <summary>Each (ea).</summary>
        EachEA,
        /// <summary>Square metre (m2).</summary>
        SquareMeterM2,
        /// <summary>Square foot (ft2).</summary>
        SquareFootFT2,
        /// <summary>Square yard (yd2).</summary>
        SquareYardYD2,
        /// <summary>Cubic metre (m3).</summary>
        CubicMeterM3,
        /// <summary>Cubic foot (ft3).</summary>
        CubicFootFT3,
        /// <summary>Cubic yard (yd3).</summary>
        CubicYardYD3,
        /// <summary>Kilogram (kg).</summary>
        KilogramKG,
        /// <summary>Tonne (t).</summary>
        TonneT,
        /// <summary>Pound (lb).</summary>
        PoundLB,
        /// <summary>Short ton (ton).</summary>
        TonTON,
        /// <summary>Minute (min).</summary>
        MinuteMIN,
        /// <summary>Hour (h).</summary>
        HourH,
        /// <summary>Day (d).</summary>
        DayD
    }

    /// <summary>How a unit is written before a value.</summary>
    public enum Quantifier
    {
        /// <summary>The bare abbreviation.</summary>
        None,
        /// <summary>The unit in full, as after a value.</summary>
        Full
    }

    /// <summary>The systems of units.</summary>
    public enum UnitSystem
    {
        /// <summary>Metric units.</summary>
        Metric,
        /// <summary>Imperial units.</summary>
        Imperial
    }
}
