/*
 * Shared display formats, edit patterns, setting keys and column name parts used by the workbook;
 * most are constants, while the two edit formats are read from TakeoffUISettings when the class is
 * first used.
 */
using System;
using Autodesk.Takeoff.Utilities.Common;


namespace Autodesk.Takeoff.Workbook.Utilities
{
    public class CommonStrings
    {
        /// <summary>
        /// Group separators with three decimals: 1234.5 prints as "1,234.500".
        /// </summary>
        public const string QUANTITY_FORMAT = "{0:#,##0.000}";

        /// <summary>
        /// Three sections for positive, negative and zero values; the negative section writes its
        /// own minus sign, so -5 prints as " -5.00".
        /// </summary>
        public const string COST_FORMAT = "{0:#,##0.00; -#,##0.00; 0.00}";


        public const string DIMENSION_FORMAT = "{0:#,##0.000; -#,##0.000; 0.000}";

        public const string COMPLEXITY_FORMAT = "{0:#,##0.00}";
        public const string PROPERTY_FORMAT = "{0:#,##0.000; -#,##0.000; 0.000}";
        public const string NULL_FORMAT = "{0}";

        public const string Null_DATA = "";

        /// <summary>
        /// Matches one or more whitespace or word characters.
        /// </summary>
        public const string PROPERTY_NAME_PATTERN = "[\\s\\w]+";

        public static String VALUE_EDIT_FORMAT = TakeoffUISettings.NumberDisplayFormat.ThreeDecimalPlaces;
        
        public static String COST_EDIT_FORMAT = TakeoffUISettings.NumberDisplayFormat.TwoDecimalPlaces;

        public const string QUANTITY_EDIT_FORMAT = "=.*";

        public const string WORKBOOK_FILTER = "WorkbookFilter";
        public const string SELECTED_PAGE_INDEX = "WorkbookSelectedPageIndex";
        public const string FONT_SMALL = "Small";
        public const string FONT_MEDIUM = "Medium";
        public const string FONT_LARGE = "Large";

        public const string PROPERTY_COLUMN_NAME_PREFIX = "ObjectProperty";
        public const string PROPERTY_VALUE_COLUMN_NAME_SUFFIX = "ValueColumn";
        public const string PROPERTY_UNIT_COLUMN_NAME_SUFFIX = "UnitColumn";

        /// <summary>
        /// A tolerance of one thousandth, matching the three decimals the value formats display.
        /// </summary>
        public const double VALUE_PRECISION = 0.001;
        public const string FORMULA_PREFIX = "=";
    }
}
