/*
 * Menu state for saving as a template that is always visible and never checked, enabled only when
 * the active project's root entity has a count above zero.
 */
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.MenuState;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    class SaveAsTemplateMenuState : AMenuState
    {
        private ITakeoffInstance mInstance = null;

        public SaveAsTemplateMenuState(ITakeoffInstance instance)
        {
            mInstance = instance;
        }
        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            // Each step is null-checked in order, so a missing project, processor or root disables
            // the item instead of throwing.
            if (mInstance != null && mInstance.ActiveProject != null && 
                mInstance.ActiveProject.EntityProcessor != null && 
                mInstance.ActiveProject.EntityProcessor.RootEntity != null && 
                mInstance.ActiveProject.EntityProcessor.RootEntity.Count > 0)
            {
                return true;
            }

            return false;
        }

        protected override bool GetCheckedState()
        {
            return false;
        }
    }
}
