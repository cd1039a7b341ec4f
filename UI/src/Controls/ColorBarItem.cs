using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// A bar button that shows a colour; a click lets the user choose another one, which raises
    /// ColorChanged.
    /// </summary>
    internal class ColorBarItem : BarButtonItem
    {
        #region Fields
        private Color mColor;
        #endregion

        #region Events
        /// <summary>
        /// Raised when the user chose a colour.
        /// </summary>
        public event EventHandler<ColorChangedEventArgs> ColorChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ColorBarItem with the caption and the colour shown.
        /// </summary>
        public ColorBarItem(string caption, Color color)
        {
            Caption = caption;
            PaintStyle = BarItemPaintStyle.CaptionGlyph;
            Color = color;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the colour shown.
        /// </summary>
        public Color Color
        {
            get
            {
                return mColor;
            }
            set
            {
                mColor = value;
                Bitmap swatch = new Bitmap(16, 16);
                using (Graphics graphics = Graphics.FromImage(swatch))
                {
                    graphics.Clear(Color.FromArgb(255, value));
                    graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, 15, 15);
                }
                Glyph = swatch;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Lets the user choose a colour; the chosen one is shown and raises ColorChanged.
        /// </summary>
        protected override void OnClick(BarItemLink link)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = mColor;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Color = dialog.Color;
                    if (ColorChanged != null)
                    {
                        ColorChanged(this, new ColorChangedEventArgs(mColor));
                    }
                }
            }
            base.OnClick(link);
        }
        #endregion
    }
}
