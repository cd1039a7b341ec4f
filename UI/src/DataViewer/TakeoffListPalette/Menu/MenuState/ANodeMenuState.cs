using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.MenuState;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>
    /// The state of a menu item of the takeoff list that depends on the selected entities. It is shown and not
    /// checked unless a state says otherwise.
    /// </summary>
    internal abstract class ANodeMenuState : AMenuState
    {
        /// <summary>The selected entities.</summary>
        protected ITakeoffSelectionSet mSelectionSet;

        /// <summary>Creates the state on the selection.</summary>
        protected ANodeMenuState(ITakeoffSelectionSet selectionSet)
        {
            mSelectionSet = selectionSet;
        }

        /// <summary>Shown.</summary>
        protected override bool GetVisibleState()
        {
            return true;
        }

        /// <summary>Not checked.</summary>
        protected override bool GetCheckedState()
        {
            return false;
        }
    }
}
