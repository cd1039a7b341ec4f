using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>How the scale of a drawing is written.</summary>
    public enum ScaleStyle
    {
        /// <summary>Inches on the page to feet and inches: 1/8" = 1'-0".</summary>
        Architecture,
        /// <summary>One unit on the page to so many units: 1 : 100.</summary>
        Engineering,
        /// <summary>Any two lengths: a custom scale.</summary>
        Default,
        /// <summary>A bare proportion, as measured.</summary>
        ProportionalScaleStyle
    }

    /// <summary>
    /// The scale of a drawing: a length on the page and the real length it stands for. Its proportion is the
    /// first divided by the second; a scale of two zeros is the scale published with the drawing.
    /// </summary>
    public class SectionScaleProperties : IComparable
    {
        /// <summary>No scale.</summary>
        public static readonly SectionScaleProperties NaN = new SectionScaleProperties(double.NaN, double.NaN, ScaleStyle.Default);
        /// <summary>The scale published with the drawing.</summary>
        public static readonly SectionScaleProperties Published = new SectionScaleProperties(0, 0, ScaleStyle.Default);
        /// <summary>Full size.</summary>
        public static readonly SectionScaleProperties Default = new SectionScaleProperties(1, 1, ScaleStyle.Default);

        private double mOnPageScale;
        private double mActualScale;

        /// <summary>Creates a scale.</summary>
        public SectionScaleProperties(double onPageScale, double actualScale, ScaleStyle scaleStyle)
        {
            mOnPageScale = onPageScale;
            mActualScale = actualScale;
            ScaleStyle = scaleStyle;
        }

        /// <summary>Raised when either length changes.</summary>
        public event EventHandler PropertiesValueChanged;

        /// <summary>The length on the page.</summary>
        public double OnPageScale
        {
            get { return mOnPageScale; }
            set
            {
                mOnPageScale = value;
                OnPropertiesValueChanged();
            }
        }

        /// <summary>The real length.</summary>
        public double ActualScale
        {
            get { return mActualScale; }
            set
            {
                mActualScale = value;
                OnPropertiesValueChanged();
            }
        }

        /// <summary>How the scale is written.</summary>
        public ScaleStyle ScaleStyle { get; set; }

        /// <summary>The length on the page divided by the real length; NaN when there is no scale.</summary>
        public double ProportionScale
        {
            get { return mActualScale == 0 ? double.NaN : mOnPageScale / mActualScale; }
        }

        /// <summary>Writes the scale in another style from now on.</summary>
        public void TranslateToScaleStyle(ScaleStyle scaleStyle)
        {
            ScaleStyle = scaleStyle;
        }

        /// <summary>The scale as written in its style, numbers rounded to the decimals given; empty when there is none.</summary>
        public string ToString(int precision)
        {
            double proportion = ProportionScale;
            if (double.IsNaN(proportion) || double.IsInfinity(proportion) || proportion <= 0)
            {
                return string.Empty;
            }
            if (ScaleStyle == ScaleStyle.Architecture)
            {
                return SectionScaleParser.FormatInches(mOnPageScale * 12 / mActualScale) + " = 1'-0\"";
            }
            if (ScaleStyle == ScaleStyle.Engineering)
            {
                return "1 : " + Math.Round(1 / proportion, precision).ToString(CultureInfo.CurrentCulture);
            }
            return Math.Round(mOnPageScale, precision).ToString(CultureInfo.CurrentCulture) + " : " +
                Math.Round(mActualScale, precision).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>The scale as written in its style, for lengths in the given unit.</summary>
        public string ToString(UnitOfMeasurement unit)
        {
            return ToString(5);
        }

        /// <summary>The scale as written in its style.</summary>
        public override string ToString()
        {
            return ToString(5);
        }

        /// <summary>Scales are equal when they have the same style and lengths.</summary>
        public override bool Equals(object obj)
        {
            SectionScaleProperties other = obj as SectionScaleProperties;
            return ReferenceEquals(this, other) || (other != null && other.ScaleStyle == ScaleStyle &&
                SameLength(other.mOnPageScale, mOnPageScale) && SameLength(other.mActualScale, mActualScale));
        }

        /// <summary>The hash of the proportion.</summary>
        public override int GetHashCode()
        {
            return ProportionScale.GetHashCode();
        }

        /// <summary>Orders scales by proportion; no scale comes first.</summary>
        public int CompareTo(object obj)
        {
            SectionScaleProperties other = obj as SectionScaleProperties;
            return other == null ? 1 : ProportionScale.CompareTo(other.ProportionScale);
        }

        private static bool SameLength(double first, double second)
        {
            return first == second || (double.IsNaN(first) && double.IsNaN(second));
        }

        private void OnPropertiesValueChanged()
        {
            if (PropertiesValueChanged != null)
            {
                PropertiesValueChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The standard scales, and reads scales from their text or proportion.</summary>
    public static class SectionScaleParser
    {
        private static readonly double[] mArchitecturalInches = { 1.0 / 32, 1.0 / 16, 3.0 / 32, 1.0 / 8, 3.0 / 16, 1.0 / 4, 3.0 / 8, 1.0 / 2, 3.0 / 4, 1, 1.5, 3, 12 };
        private static readonly double[] mEngineeringParts = { 1, 2, 5, 10, 20, 25, 50, 100, 200, 250, 500, 1000 };
        private static Dictionary<string, SectionScaleProperties> mArchitecturalScales;
        private static Dictionary<string, SectionScaleProperties> mEngineeringScales;

        /// <summary>The architectural scales by their text, smallest first; 12" = 1'-0" is full size.</summary>
        public static IDictionary<string, SectionScaleProperties> ArchitecturalScales
        {
            get
            {
                if (mArchitecturalScales == null)
                {
                    mArchitecturalScales = new Dictionary<string, SectionScaleProperties>();
                    foreach (double inches in mArchitecturalInches)
                    {
                        SectionScaleProperties scale = new SectionScaleProperties(inches, 12, ScaleStyle.Architecture);
                        mArchitecturalScales.Add(scale.ToString(5), scale);
                    }
                }
                return mArchitecturalScales;
            }
        }

        /// <summary>The engineering scales by their text, full size first.</summary>
        public static IDictionary<string, SectionScaleProperties> EngineeringScales
        {
            get
            {
                if (mEngineeringScales == null)
                {
                    mEngineeringScales = new Dictionary<string, SectionScaleProperties>();
                    foreach (double part in mEngineeringParts)
                    {
                        SectionScaleProperties scale = new SectionScaleProperties(1, part, ScaleStyle.Engineering);
                        mEngineeringScales.Add(scale.ToString(5), scale);
                    }
                }
                return mEngineeringScales;
            }
        }

        /// <summary>
        /// The standard scale of the proportion when there is one, else a custom scale of one to the proportion's
        /// inverse; NaN for no proportion.
        /// </summary>
        public static SectionScaleProperties Parse(double proportion)
        {
            if (double.IsNaN(proportion) || double.IsInfinity(proportion) || proportion <= 0)
            {
                return SectionScaleProperties.NaN;
            }
            foreach (IDictionary<string, SectionScaleProperties> scales in new[] { ArchitecturalScales, EngineeringScales })
            {
                foreach (SectionScaleProperties scale in scales.Values)
                {
                    if (Math.Abs(scale.ProportionScale - proportion) <= proportion * 1e-6)
                    {
                        return new SectionScaleProperties(scale.OnPageScale, scale.ActualScale, scale.ScaleStyle);
                    }
                }
            }
            return new SectionScaleProperties(1, 1 / proportion, ScaleStyle.Default);
        }

        /// <summary>The scale written as the text: a standard scale or two numbers with ":" or "="; null otherwise.</summary>
        public static SectionScaleProperties Parse(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            SectionScaleProperties scale;
            if (ArchitecturalScales.TryGetValue(text, out scale) || EngineeringScales.TryGetValue(text, out scale))
            {
                return scale;
            }
            string[] parts = text.Split(':', '=');
            double onPage;
            double actual;
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.CurrentCulture, out onPage) &&
                double.TryParse(parts[1], NumberStyles.Float, CultureInfo.CurrentCulture, out actual))
            {
                return new SectionScaleProperties(onPage, actual, ScaleStyle.Default);
            }
            return null;
        }

        /// <summary>Inches written with a fraction: 1/8", 1 1/2", 3".</summary>
        internal static string FormatInches(double inches)
        {
            int whole = (int)Math.Floor(inches + 1e-9);
            int thirtySeconds = (int)Math.Round((inches - whole) * 32);
            int denominator = 32;
            while (thirtySeconds > 0 && thirtySeconds % 2 == 0)
            {
                thirtySeconds /= 2;
                denominator /= 2;
            }
            string fraction = thirtySeconds == 0 ? string.Empty : thirtySeconds + "/" + denominator;
            string text = whole == 0 ? fraction : (fraction.Length == 0 ? whole.ToString(CultureInfo.InvariantCulture) : whole + " " + fraction);
            return (text.Length == 0 ? "0" : text) + "\"";
        }
    }
}
