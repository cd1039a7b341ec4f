/*
 * Enables Paste only when the clipboard holds takeoff data copied from the project that is active
 * in this Takeoff core, and that data is markup or entities rather than a section or a canvas
 * copy; the item itself is always visible.
 */
using System;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;

using Autodesk.Takeoff.Utilities.Common;

using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState
{
    /// <summary>
    /// Represents the Paste menu state for the DataViewer right click menu.
    /// </summary>
    internal class PasteMenuState : ANodeMenuState
    {
        private ITakeoffCore mTakeoffCore;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffCore">The current Takeoff core.</param>
        /// <param name="selectionSet">The selection set.</param>
        internal PasteMenuState(ITakeoffCore takeoffCore, ITakeoffSelectionSet selectionSet)
            : base(selectionSet)
        {
            mTakeoffCore = takeoffCore;
        }

        protected override bool GetVisibleState()
        {
            return true;
        }

        protected override bool GetEnableState()
        {
            // The clipboard is read on every enable-state query, so the result follows its current
            // contents.
            IDataObject iData = Clipboard.GetDataObject();
            if (iData == null) return false;

            if (!iData.GetDataPresent("TAKEOFFINSTANCEIDENTIFIER"))
                return false;

            // The stored project is compared with the active project, so data copied from a
            // different project cannot be pasted here.
            ITakeoffProject toInstance = (ITakeoffProject)iData.GetData("TAKEOFFINSTANCEIDENTIFIER");

            if (toInstance == null || !toInstance.Equals(mTakeoffCore.TakeoffInstance.ActiveProject))
                return false;

            if (iData.GetDataPresent("SECTIONCONTAINS"))
            {
                return false;
            }

            if (iData.GetDataPresent("ADRMARKUPCONTAINS") || iData.GetDataPresent("ENTITIESCONTAINS"))
            {
                // A true CANVASCOPY flag marks a canvas copy, which this palette does not paste
                // even when markup or entities are present.
                if ((bool)iData.GetData("CANVASCOPY"))
                    return false;
                else
                    return true;
            }
            else
            {
                return false;
            }
        }
    }
}
