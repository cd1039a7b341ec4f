using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// Draws the marching dashed frame around what is on the clipboard: while Draw is set, the control is
    /// repainted a few times a second with the dashes moved on.
    /// </summary>
    public class MarqueePainter
    {
        private readonly Control mControl;
        private readonly Timer mTimer = new Timer();
        private float mOffset;

        /// <summary>Creates the painter of the control.</summary>
        public MarqueePainter(Control control)
        {
            mControl = control;
            mTimer.Interval = 150;
            mTimer.Tick += delegate
            {
                mOffset = (mOffset + 1) % 8;
                mControl.Invalidate();
            };
        }

        /// <summary>Whether the frames are drawn and moved.</summary>
        public bool Draw
        {
            get { return mTimer.Enabled; }
            set
            {
                mTimer.Enabled = value;
                mControl.Invalidate();
            }
        }

        /// <summary>Draws a frame just inside the bounds.</summary>
        public void DrawMarquee(Graphics graphics, Rectangle bounds)
        {
            using (Pen pen = new Pen(System.Drawing.Color.Black))
            {
                pen.DashStyle = DashStyle.Dash;
                pen.DashOffset = mOffset;
                graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            }
        }
    }
}
