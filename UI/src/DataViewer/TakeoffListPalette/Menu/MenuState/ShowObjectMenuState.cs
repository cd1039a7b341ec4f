/*
 * Menu state that is always visible and enabled, and shows as checked exactly when the palette's
 * ShowObject is true.
 */
using Autodesk.Takeoff.Common.Interfaces;

using Autodesk.Takeoff.UI.MenuState;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    class ShowObjectMenuState : AMenuState
    {
        private ITakeoffListPalette mPalette;
        internal ShowObjectMenuState(ITakeoffListPalette palette)
        {
            mPalette = palette;
        }
        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            return true;
        }

        protected override bool GetCheckedState()
        {
            // Read from the palette on each query, so the check mark follows the palette's current
            // setting.
            return mPalette.ShowObject;
        }
    }
}
