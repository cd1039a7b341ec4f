using System;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Settings of the user interface shared by every part of the program.
    /// </summary>
    public static class TakeoffUISettings
    {
        /// <summary>
        /// Colours of the user interface.
        /// </summary>
        public static class Colors
        {
            /// <summary>
            /// The alpha given to an item colour that has none, so that the drawing shows through the takeoff.
            /// </summary>
            public const int DefaultAlpha = 128;
        }
    }
}
