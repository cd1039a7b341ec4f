/*
 * Gives the toolbar variant of the Views menu state, taking its enable state unchanged from
 * ViewsMenuState and inheriting its other states from that base.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;

using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    internal class ViewsToolStripMenuState : ViewsMenuState
    {
        internal ViewsToolStripMenuState(ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
        }


        protected override bool GetEnableState()
        {
            return base.GetEnableState();
        }
    }
}
