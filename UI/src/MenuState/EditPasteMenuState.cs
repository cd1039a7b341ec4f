/*
 * Decides whether the Edit menu's Paste item is enabled by reading the Windows clipboard each time
 * the state is queried; the item is always visible and never checked. Paste is enabled only for
 * markup or entity data flagged as a canvas copy, tagged with the active project and carrying no
 * section data. The DataViewer's PasteMenuState runs the same checks with the canvas flag
 * inverted.
 */
using System;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;

using Autodesk.Takeoff.Utilities.Common;

using Autodesk.Takeoff.UI.Statistics;
using Autodesk.Takeoff.UI.Properties;


namespace Autodesk.Takeoff.UI.MenuState
{
    /// <summary>
    /// Represents the Paste menu state for the Edit menu.
    /// </summary>
    internal class EditPasteMenuState : AMenuState
    {
        /// <summary>
        /// Its ActiveProject is compared against the project stored on the clipboard.
        /// </summary>
        private ITakeoffInstance mTakeoffInstance;

        internal EditPasteMenuState(ITakeoffInstance instance)
        {
            mTakeoffInstance = instance;
        }

        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            IDataObject iData = Clipboard.GetDataObject();
            if (iData == null)  return false;

            if (!iData.GetDataPresent("TAKEOFFINSTANCEIDENTIFIER"))
                return false;

            ITakeoffProject toInstance = (ITakeoffProject)iData.GetData("TAKEOFFINSTANCEIDENTIFIER");
            
            // Data copied from a different project is never pasteable.
            if (toInstance == null || !toInstance.Equals(mTakeoffInstance.ActiveProject))
                return false;

            // Section data disables paste even when markup or entities are present too.
            if (iData.GetDataPresent("SECTIONCONTAINS"))
            {
                return false;
            }

            // The CANVASCOPY entry is cast straight to bool, so such copies are expected to carry
            // it.
            if (iData.GetDataPresent("ADRMARKUPCONTAINS") || iData.GetDataPresent("ENTITIESCONTAINS"))
            {
                // Only canvas copies are accepted; list-palette copies are handled by
                // PasteMenuState.
                if ((bool)iData.GetData("CANVASCOPY"))
                    return true;
                else
                    return false;
            }
            
            // Identifier-only clipboard data ends here, disabled.
            return  false;
        }

        protected override bool GetCheckedState()
        {
            return false;
        }
    }
}
