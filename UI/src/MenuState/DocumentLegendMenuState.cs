using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.UI.MenuState
{
    /// <summary>
    /// Represents the Sheet Legend menu state for the Sheet menu: enabled while a sheet is active,
    /// checked while its legend is shown.
    /// </summary>
    internal class DocumentLegendMenuState : AMenuState
    {
        private ITakeoffInstance mTakeoffInstance;

        internal DocumentLegendMenuState(ITakeoffInstance instance)
        {
            mTakeoffInstance = instance;
        }

        protected override bool GetVisibleState()
        {
            // Always visible; only the enabled and checked states change.
            return true;
        }

        protected override bool GetEnableState()
        {
            return ActiveSection != null;
        }

        protected override bool GetCheckedState()
        {
            ISection section = ActiveSection;
            // Without an active sheet the item is unchecked, and the legend processor is not
            // asked.
            return section != null && mTakeoffInstance.TakeoffCore.SheetLegendProcessor.GetLegendVisibility(section.Href);
        }

        private ISection ActiveSection
        {
            get
            {
                // A missing project or document manager gives no section, so the item is both
                // disabled and unchecked. This is read again on every call.
                if (mTakeoffInstance.ActiveProject == null || mTakeoffInstance.ActiveProject.DocumentManager == null)
                {
                    return null;
                }
                return mTakeoffInstance.ActiveProject.DocumentManager.ActivatedSection;
            }
        }
    }
}
