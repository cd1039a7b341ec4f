using System.Windows.Forms;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.FilterMenu
{
    /// <summary>
    /// Consigurations for popup menu item
    /// </summary>
    internal class FilterMenuItem : MenuItem
    {
        #region Private Field
        /// <summary>
        /// Instance for Filter that will be excute when this menu item is clicked
        /// </summary>
        private ADataView mFilter;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="handler"></param>
        public FilterMenuItem(ADataView filter, System.EventHandler handler)
            : base(filter.ToString(), handler)
        {
            // Keeps the filter so the click handler can read it back through Filter; the caption
            // comes from filter.ToString() and a null filter throws before this line.
            mFilter = filter;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get the instance for filter
        /// </summary>
        public ADataView Filter
        {
            get { return mFilter; }
        }
        #endregion
    }
}
