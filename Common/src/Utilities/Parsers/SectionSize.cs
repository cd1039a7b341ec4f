using System;
using System.Globalization;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Utilities.Parsers
{
    /// <summary>The page size of a document: width and height in inches.</summary>
    public class SectionSizeProperties : IComparable
    {
        /// <summary>No size.</summary>
        public static readonly SectionSizeProperties NANSize = new SectionSizeProperties(double.NaN, double.NaN);

        /// <summary>Creates a size in inches.</summary>
        public SectionSizeProperties(double width, double height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>The width in inches.</summary>
        public double Width { get; private set; }
        /// <summary>The height in inches.</summary>
        public double Height { get; private set; }

        /// <summary>The size as "8.5 x 11 in"; empty for no size.</summary>
        public override string ToString()
        {
            if (double.IsNaN(Width) || double.IsNaN(Height))
            {
                return string.Empty;
            }
            return Math.Round(Width, 2).ToString(CultureInfo.CurrentCulture) + " x " + Math.Round(Height, 2).ToString(CultureInfo.CurrentCulture) + " " +
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.InchIN, UnitType.Length, Quantifier.None);
        }

        /// <summary>Orders sizes by area; no size comes first.</summary>
        public int CompareTo(object obj)
        {
            SectionSizeProperties other = obj as SectionSizeProperties;
            return other == null ? 1 : (Width * Height).CompareTo(other.Width * other.Height);
        }
    }

    /// <summary>Reads page sizes from their text.</summary>
    public static class SectionSizeParser
    {
        /// <summary>The size written as "width x height in"; null for any other text.</summary>
        public static SectionSizeProperties Parse(string text)
        {
            string[] parts = (text ?? string.Empty).Split('x');
            double width;
            double height;
            if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.CurrentCulture, out width) &&
                double.TryParse(parts[1].Trim().Split(' ')[0], NumberStyles.Float, CultureInfo.CurrentCulture, out height))
            {
                return new SectionSizeProperties(width, height);
            }
            return null;
        }
    }
}
