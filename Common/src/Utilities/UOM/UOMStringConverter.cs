using System;

namespace Autodesk.Takeoff.Utilities.UOM
{
    /// <summary>Converts units of measurement to and from the abbreviations shown to the user.</summary>
    public static class UOMStringConverter
    {
        private static readonly string[] mAbbreviations = new string[]
        {
            "", "in", "ft", "ft-in", "yd", "mi", "mm", "cm", "m", "km", "pt", "twip", "ea", "m2", "ft2", "yd2",
            "m3", "ft3", "yd3", "kg", "t", "lb", "ton", "min", "h", "d"
        };

        private static readonly UnitType[] mUnitTypes = new UnitType[]
        {
            UnitType.Unknown, UnitType.Length, UnitType.Length, UnitType.Length, UnitType.Length, UnitType.Length,
            UnitType.Length, UnitType.Length, UnitType.Length, UnitType.Length, UnitType.Length, UnitType.Length,
            UnitType.Count, UnitType.Area, UnitType.Area, UnitType.Area, UnitType.Volume, UnitType.Volume,
            UnitType.Volume, UnitType.Weight, UnitType.Weight, UnitType.Weight, UnitType.Weight, UnitType.Time,
            UnitType.Time, UnitType.Time
        };

        /// <summary>
        /// The names that templates give units ("LF", "SF", "EA", "hr"; the plugin SDK's defaults "SQ. FT", "CUBIC FT"),
        /// with the unit each names; the first name of a unit is the one templates are written with.
        /// </summary>
        private static readonly string[][] mTemplateNames = new string[][]
        {
            new string[] { "LF", "ft" }, new string[] { "SF", "ft2" }, new string[] { "SQ. FT", "ft2" }, new string[] { "CUBIC FT", "ft3" },
            new string[] { "EA", "ea" }, new string[] { "hr", "h" }
        };

        /// <summary>
        /// The unit written as the given abbreviation, template name (or enum name, in any case); UOMUnknown if none is.
        /// </summary>
        public static UnitOfMeasurement ConvertStringToUOM(string text)
        {
            UnitType type;
            return ConvertStringToUOM(text, out type);
        }

        /// <summary>The unit written as the given text, and what it measures.</summary>
        public static UnitOfMeasurement ConvertStringToUOM(string text, out UnitType type)
        {
            UnitOfMeasurement uom = UnitOfMeasurement.UOMUnknown;
            string trimmed = (text ?? string.Empty).Trim();
            string[] name = Array.Find(mTemplateNames, n => string.Equals(n[0], trimmed, StringComparison.OrdinalIgnoreCase));
            trimmed = name != null ? name[1] : trimmed;
            int index = Array.FindIndex(mAbbreviations, a => string.Equals(a, trimmed, StringComparison.OrdinalIgnoreCase));
            if (index > 0)
            {
                uom = (UnitOfMeasurement)index;
            }
            else if (!IsName(trimmed) || !Enum.TryParse(trimmed, true, out uom))
            {
                uom = UnitOfMeasurement.UOMUnknown;
            }
            type = mUnitTypes[(int)uom];
            return uom;
        }

        /// <summary>The abbreviation of a unit; an empty string for no unit.</summary>
        public static string ConvertUOMToString(UnitOfMeasurement uom, UnitType type, Quantifier quantifier)
        {
            int index = (int)uom;
            return index >= 0 && index < mAbbreviations.Length ? mAbbreviations[index] : string.Empty;
        }

        /// <summary>The name that templates give the unit; its abbreviation when templates have no name of their own for it.</summary>
        public static string ConvertUOMToTemplateString(UnitOfMeasurement uom)
        {
            string abbreviation = ConvertUOMToString(uom, UnitType.Unknown, Quantifier.None);
            string[] name = Array.Find(mTemplateNames, n => n[1] == abbreviation);
            return name != null ? name[0] : abbreviation;
        }

        /// <summary>
        /// The unit of a drawing property from its data type, which names either a unit or what is measured.
        /// </summary>
        public static UnitOfMeasurement ConvertDWFStringToUOM(string dataType, out UnitType type)
        {
            UnitOfMeasurement uom = ConvertStringToUOM(dataType, out type);
            if (uom == UnitOfMeasurement.UOMUnknown && (!IsName(dataType) || !Enum.TryParse(dataType.Trim(), true, out type)))
            {
                type = UnitType.Unknown;
            }
            return uom;
        }

        private static bool IsName(string text)
        {
            return !string.IsNullOrEmpty(text) && char.IsLetter(text.Trim()[0]) && text.IndexOf(',') < 0;
        }
    }
}
