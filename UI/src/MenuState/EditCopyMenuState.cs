/*
 * Controls the Copy item of the Edit menu: always visible, never checked, and enabled only while
 * the core's selection set has something selected.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;

using Autodesk.Takeoff.UI.Statistics;
using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.MenuState
{
    /// <summary>
    /// Represents the Copy menu state for the Edit menu.
    /// </summary>
    internal class EditCopyMenuState : AMenuState
    {
        private ITakeoffSelectionSet mSelectionSet;
        private ITakeoffInstance mTakeoffInstance;

        internal EditCopyMenuState(ITakeoffInstance instance)
        {
            mTakeoffInstance = instance;
            // The selection set is fetched once here, so the instance's TakeoffCore must already
            // exist when this state is built; every later query uses this stored set.
            mSelectionSet = mTakeoffInstance.TakeoffCore.SelectionSet;
        }

        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            if (mSelectionSet.SelectedObservable.Count > 0)
                return true;

            return false;
        }

        protected override bool GetCheckedState()
        {
            return false;
        }
    }
}
