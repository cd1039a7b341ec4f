namespace Autodesk.Takeoff.UI.Controls
{
    using System;
    using System.Drawing;

    /// <summary>
    /// ColorChangeEventArgs.
    /// </summary>
    internal class ColorChangedEventArgs : EventArgs
    {      
        /// <summary>
        /// Color.
        /// </summary>
        private Color mColor;

        /// <summary>
        /// Initializes a new instance of ColorChangedEventArgs class.
        /// </summary>
        /// <param name="color">Color.</param>
        public ColorChangedEventArgs(Color color)
        {
            // Carries the newly chosen colour to the handlers of a colour chooser change.
            this.mColor = color;
        }

        /// <summary>
        /// Gets Color.
        /// </summary>
        public Color Color
        {
            get
            {
                return this.mColor;
            }
        }
    }
}
