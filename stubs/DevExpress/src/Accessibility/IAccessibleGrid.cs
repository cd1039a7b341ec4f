// Stand-in for the third-party UI library (DevExpress.Accessibility): written from its callers in this
// repository, built on System.Windows.Forms.
using System.Windows.Forms;

namespace DevExpress.Accessibility
{
    /// <summary>A grid as accessibility sees it: its scroll bars.</summary>
    public interface IAccessibleGrid
    {
        /// <summary>Gets the horizontal scroll bar, or null when the grid has none.</summary>
        ScrollBar HScroll { get; }

        /// <summary>Gets the vertical scroll bar, or null when the grid has none.</summary>
        ScrollBar VScroll { get; }
    }
}
