using System;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>Settings of the user interface shared by every part of the program.</summary>
    public static class TakeoffUISettings
    {
        /// <summary>Colours of the user interface.</summary>
        public static class Colors
        {
            /// <summary>
            /// The alpha given to an item colour that has none, so that the drawing shows through the takeoff.
            /// </summary>
            public const int DefaultAlpha = 128;

            /// <summary>The colour of borders and grid lines.</summary>
            public static readonly System.Drawing.Color DefaultBorderColor = System.Drawing.Color.FromArgb(160, 160, 160);

            /// <summary>The background of selected cells.</summary>
            public static readonly System.Drawing.Color Highlight = System.Drawing.SystemColors.Highlight;

            /// <summary>The text of selected cells.</summary>
            public static readonly System.Drawing.Color HighlightText = System.Drawing.SystemColors.HighlightText;

            /// <summary>The background of rows whose entity is partly selected.</summary>
            public static readonly System.Drawing.Color PartialSelection = System.Drawing.Color.FromArgb(220, 230, 245);

            /// <summary>The text of cells that are not selected.</summary>
            public static readonly System.Drawing.Color Text = System.Drawing.SystemColors.WindowText;
        }

        /// <summary>Formats of the numbers shown.</summary>
        public static class NumberDisplayFormat
        {
            /// <summary>Three decimal places with group separators.</summary>
            public const string ThreeDecimalPlaces = "#,##0.000";

            /// <summary>Two decimal places with group separators.</summary>
            public const string TwoDecimalPlaces = "#,##0.00";

            /// <summary>No decimal places, with group separators.</summary>
            public const string NoneDecimalPlaces = "#,##0";
        }

        /// <summary>The scale of hatches, in percent.</summary>
        public static class HatchScale
        {
            /// <summary>The smallest scale.</summary>
            public const int MinScaleInPercentage = 10;

            /// <summary>The largest scale.</summary>
            public const int MaxScaleInPercentage = 1000;

            /// <summary>The scale of a new hatch.</summary>
            public const int DefaultScaleInPercentage = 100;
        }
    }
}
