// Stand-in for the drawing viewer, the renderer that shows sheets and models and that the core
// places in the main window. It draws no drawing: it shows the title of the active sheet and the
// state the view and takeoff commands set (zoom, rotation, colour mode, standard view, labels, snap to
// geometry, auto-pan). The mouse wheel zooms.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Viewer
{
    /// <summary>How the drawing is coloured.</summary>
    public enum ViewerColorMode
    {
        /// <summary>In its colours.</summary>
        Color,
        /// <summary>In shades of gray.</summary>
        GrayScale,
        /// <summary>In black and white.</summary>
        BlackAndWhite
    }

    /// <summary>The drawing viewer: the active sheet and the state of the view.</summary>
    public class TakeoffViewer : Control
    {
        private string mSheetTitle = string.Empty;
        private int mZoom = 100;
        private int mRotation;
        private ViewerColorMode mColorMode = ViewerColorMode.Color;
        private string mStandardView = string.Empty;
        private bool mShowLabels = true;
        private bool mSnapToGeometry;
        private bool mAutoPan;

        /// <summary>Creates the viewer with no sheet.</summary>
        public TakeoffViewer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        /// <summary>The title of the sheet shown; empty when none is.</summary>
        public string SheetTitle
        {
            get { return mSheetTitle; }
            set { mSheetTitle = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>The zoom in percent.</summary>
        public int Zoom
        {
            get { return mZoom; }
            set { mZoom = Math.Max(10, value); Invalidate(); }
        }

        /// <summary>The rotation of the sheet in degrees, from 0 to 270.</summary>
        public int Rotation
        {
            get { return mRotation; }
            set { mRotation = ((value % 360) + 360) % 360; Invalidate(); }
        }

        /// <summary>How the drawing is coloured.</summary>
        public ViewerColorMode ColorMode
        {
            get { return mColorMode; }
            set { mColorMode = value; Invalidate(); }
        }

        /// <summary>The standard view a model is looked at from; empty for none.</summary>
        public string StandardView
        {
            get { return mStandardView; }
            set { mStandardView = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>Whether the labels of takeoffs are shown.</summary>
        public bool ShowLabels
        {
            get { return mShowLabels; }
            set { mShowLabels = value; Invalidate(); }
        }

        /// <summary>Whether the points picked on the drawing snap to its geometry.</summary>
        public bool SnapToGeometry
        {
            get { return mSnapToGeometry; }
            set { mSnapToGeometry = value; Invalidate(); }
        }

        /// <summary>Whether the view pans when the pointer reaches its edge while drawing.</summary>
        public bool AutoPan
        {
            get { return mAutoPan; }
            set { mAutoPan = value; Invalidate(); }
        }

        /// <summary>Fits the sheet into the viewer.</summary>
        public void FitToWindow()
        {
            Zoom = 100;
        }

        /// <summary>The wheel zooms in and out by a tenth.</summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Zoom += e.Delta > 0 ? 10 : -10;
        }

        /// <summary>Takes the focus, so that the wheel reaches the viewer.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
        }

        /// <summary>Draws the sheet title and the state of the view.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color paper = mColorMode == ViewerColorMode.Color ? Color.FromArgb(250, 250, 235) : mColorMode == ViewerColorMode.GrayScale ? Color.Gainsboro : Color.White;
            Color ink = mColorMode == ViewerColorMode.Color ? Color.DarkBlue : mColorMode == ViewerColorMode.GrayScale ? Color.DimGray : Color.Black;
            e.Graphics.Clear(paper);
            string title = mSheetTitle.Length > 0 ? mSheetTitle : "(no sheet)";
            using (Font font = new Font(Font.FontFamily, Math.Max(6f, 18f * mZoom / 100f)))
            using (Brush brush = new SolidBrush(ink))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.TranslateTransform(ClientSize.Width / 2f, ClientSize.Height / 2f);
                e.Graphics.RotateTransform(mRotation);
                e.Graphics.DrawString(title, font, brush, PointF.Empty, format);
                e.Graphics.ResetTransform();
                string state = string.Format(CultureInfo.CurrentCulture, "Zoom {0}%   Rotation {1}°   {2}   {3}   Labels {4}   Snap {5}   Auto-pan {6}",
                    mZoom, mRotation, mColorMode, mStandardView.Length > 0 ? "View " + mStandardView : "Plan view", mShowLabels ? "on" : "off",
                    mSnapToGeometry ? "on" : "off", mAutoPan ? "on" : "off");
                e.Graphics.DrawString(state, Font, brush, 4, ClientSize.Height - Font.Height - 4);
            }
        }
    }
}
