// Stand-in for the panels of the drawing viewer (bookmarks, layers, models, navigator), which list
// what the renderer finds in the active sheet. It lists nothing: it names the panel and the sheet.
using System.Windows.Forms;

namespace Autodesk.Takeoff.Viewer
{
    /// <summary>A panel of the viewer: its name and the title of the active sheet.</summary>
    public class ViewerPanel : Label
    {
        private readonly string mName;

        /// <summary>Creates the panel of the given name, with no sheet.</summary>
        public ViewerPanel(string name)
        {
            mName = name;
            Dock = DockStyle.Fill;
            SheetTitle = string.Empty;
        }

        /// <summary>Sets the title of the active sheet; empty when none is.</summary>
        public string SheetTitle
        {
            set { Text = mName + ": " + (string.IsNullOrEmpty(value) ? "(no sheet)" : value); }
        }
    }
}
