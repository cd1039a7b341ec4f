using System;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>Arithmetic helpers.</summary>
    public static class MathUtilities
    {
        /// <summary>The value rounded to the decimals given.</summary>
        public static double Round(double value, int decimals)
        {
            return Math.Round(value, decimals);
        }

        /// <summary>The value wrapped into 0 (included) to the divisor (excluded): 725 and -355 wrap by 360 to 5.</summary>
        public static double Remainder(double value, double divisor)
        {
            return value - divisor * Math.Floor(value / divisor);
        }
    }
}
