// Stand-in for the viewer's custom-scale tool (Autodesk.Takeoff.Interop), written from its callers: while
// enabled, a drag on the viewer measures the segment dragged, in inches at the screen's resolution.
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Interop
{
    /// <summary>Measures a segment dragged on the viewer: Created when the drag starts, Modified as it goes.</summary>
    public class CustomScaleTool : ICustomScaleTool
    {
        private readonly Control mViewer;
        private Point mStart;
        private bool mMeasuring;

        /// <summary>Creates the tool of the viewer.</summary>
        public CustomScaleTool(Control viewer)
        {
            mViewer = viewer;
            mViewer.MouseDown += Viewer_MouseDown;
            mViewer.MouseMove += Viewer_MouseMove;
            mViewer.MouseUp += (sender, e) => mMeasuring = false;
        }

        /// <summary>Raised when a measure is started.</summary>
        public event EventHandler CustomScaleCreated;
        /// <summary>Raised when the measure changes, with the length in inches.</summary>
        public event EventHandler CustomScaleModified;

        /// <summary>Whether drags on the viewer are measured.</summary>
        public bool Enable { get; set; }

        private void Viewer_MouseDown(object sender, MouseEventArgs e)
        {
            mMeasuring = Enable && e.Button == MouseButtons.Left;
            if (mMeasuring)
            {
                mStart = e.Location;
                if (CustomScaleCreated != null)
                {
                    CustomScaleCreated(this, EventArgs.Empty);
                }
            }
        }

        private void Viewer_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMeasuring && Enable && CustomScaleModified != null)
            {
                double pixels = Math.Sqrt(Math.Pow(e.X - mStart.X, 2) + Math.Pow(e.Y - mStart.Y, 2));
                double dpi;
                using (Graphics g = mViewer.CreateGraphics())
                {
                    dpi = g.DpiX;
                }
                CustomScaleModified(this, new TakeoffToolEventArgs(new TakeoffToolData(pixels / dpi, UnitOfMeasurement.InchIN)));
            }
        }
    }
}
