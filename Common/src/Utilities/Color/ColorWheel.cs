using System;

namespace Autodesk.Takeoff.Utilities.Color
{
    /// <summary>
    /// Hands out item colours in turn, so that items created one after another are told apart.
    /// </summary>
    public static class ColorWheel
    {
        private static readonly System.Drawing.Color[] mColors = new System.Drawing.Color[]
        {
            System.Drawing.Color.Red, System.Drawing.Color.Blue, System.Drawing.Color.Green,
            System.Drawing.Color.Orange, System.Drawing.Color.Purple, System.Drawing.Color.Teal,
            System.Drawing.Color.Magenta, System.Drawing.Color.Olive, System.Drawing.Color.Brown,
            System.Drawing.Color.Navy, System.Drawing.Color.DarkCyan, System.Drawing.Color.Maroon
        };
        private static int mIndex;

        /// <summary>
        /// The colour that the next item gets.
        /// </summary>
        public static System.Drawing.Color CurrentColor
        {
            get { return mColors[mIndex]; }
        }

        /// <summary>
        /// Turns the wheel to the next colour, back to the first after the last.
        /// </summary>
        public static void MoveToNextColor()
        {
            mIndex = (mIndex + 1) % mColors.Length;
        }
    }
}
