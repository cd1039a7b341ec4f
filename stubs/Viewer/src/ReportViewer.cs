// Stand-in for the report viewer, the renderer that shows reports in the main window. It shows
// the name of the report it was given.
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Viewer
{
    /// <summary>The report viewer: the name of the report shown.</summary>
    public class ReportViewer : Control
    {
        private string mReportName = string.Empty;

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

        /// <summary>Draws the name of the report.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, mReportName.Length > 0 ? mReportName : "(no report)", Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
