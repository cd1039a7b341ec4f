// Stand-in for the report viewer, the renderer that shows reports in the main window. It shows the name
// of the report it was given over the report's lines, as they were given (columns apart by tabs); it
// lays out no page and renders no template.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Viewer
{
    /// <summary>The report viewer: the name and the lines of the report shown.</summary>
    public class ReportViewer : Control
    {
        private string mReportName = string.Empty;
        private IList<string> mLines = new List<string>();

        /// <summary>Creates the viewer with no report.</summary>
        public ReportViewer()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        /// <summary>The name of the report shown; empty when none is.</summary>
        public string ReportName
        {
            get { return mReportName; }
            set { mReportName = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>The lines of the report shown, one a row, its columns apart by tabs.</summary>
        public IList<string> Lines
        {
            get { return mLines; }
            set { mLines = value ?? new List<string>(); Invalidate(); }
        }

        /// <summary>Draws the name of the report, then its lines with their columns at tab stops.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mReportName.Length == 0)
            {
                TextRenderer.DrawText(e.Graphics, "(no report)", Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                return;
            }
            using (Font title = new Font(Font.FontFamily, Font.Size * 1.5f, FontStyle.Bold))
            using (Brush brush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat())
            {
                format.SetTabStops(0, new float[] { 240, 120, 120 });
                e.Graphics.DrawString(mReportName, title, brush, 8, 8);
                float y = 16 + title.Height;
                foreach (string line in mLines)
                {
                    e.Graphics.DrawString(line, Font, brush, new PointF(8, y), format);
                    y += Font.Height + 2;
                }
            }
        }
    }
}
