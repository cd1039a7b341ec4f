/*
 * Connects the form's DevExpress menu and toolbar items to command objects that the takeoff core
 * looks up by string identifier. Most items follow one pattern: fetch the command, and if it
 * exists, run it on click and bind the item's Enabled and its Down or Checked state to the
 * command's properties, so the command object holds the state that the item displays. The core's
 * viewer and report viewer controls are docked into the working area, and a handler is created for
 * the contextual toolbar. Two toolbar event handlers manage tool check state: one clears Checked
 * on a fixed set of tool commands, and the other runs a command named by its sender and marks it
 * checked.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Exceptions;
using Autodesk.Takeoff.Common.Settings;
using Autodesk.Takeoff.UI.Factories;
using Autodesk.Takeoff.ContentBrowser.Interfaces;
using Autodesk.Takeoff.UI.Controls;
using Autodesk.Takeoff.UI.Forms.Settings;
using Autodesk.Takeoff.UI.Forms.Toolbar;
using Autodesk.Takeoff.UI.Events;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Common.Enumeration;

namespace Autodesk.Takeoff.UI.Forms
{
    public sealed partial class TakeoffForm : Form, ITakeoffForm
    {
        #region Private Methods

        /// <summary>
        /// Wires the custom-report and recent-reports items. Each command is looked up once and
        /// captured by its lambda, so a click always runs that instance, even if the core later
        /// returns a different object for the same identifier.
        /// </summary>
        private void InitializeReportCommands()
        {
            ACommand reportCreateReportCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("CREATEREPORTS");
            // A null lookup means the core has no such command, and the item then gets no click
            // handler and no bindings. It keeps whatever Enabled and Down state it already had.
            if (reportCreateReportCommand != null)
            {
                mReportCustomReport.ItemClick += (c, e) => reportCreateReportCommand.Execute();
                // Enabled follows the command's Enabled, and Down (the pressed look) follows the
                // command's Checked, so this method never sets the item's state directly.
                mReportCustomReport.DataBindings.Add("Enabled", reportCreateReportCommand, "Enabled");
                mReportCustomReport.DataBindings.Add("Down", reportCreateReportCommand, "Checked");
            }

            ACommand recentReportsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("RECENTREPORTS");
            if (recentReportsCommand != null)
            {
                mRecentReports.DataBindings.Add("Enabled", recentReportsCommand, "Enabled");
                // Enabled is bound on mRecentReports, but the click handler goes on
                // mTemplatesBarListItem. The clicked entry's index in the event args is not passed
                // to Execute, so every entry runs the command the same way.
                mTemplatesBarListItem.ListItemClick += (c, e) => recentReportsCommand.Execute();
            }
        }

        /// <summary>
        /// Binds the three takeoff items the same way as the report items: a click runs the
        /// command, and Enabled and Down follow the command.
        /// </summary>
        private void InitializeTakeoffCommands()
        {
            ACommand takeoffModelCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFMODEL");
            if (takeoffModelCommand != null)
            {
                mTakeoffModel.ItemClick += (c, e) => takeoffModelCommand.Execute();
                mTakeoffModel.DataBindings.Add("Enabled", takeoffModelCommand, "Enabled");
                mTakeoffModel.DataBindings.Add("Down", takeoffModelCommand, "Checked");
            }

            ACommand takeoffSearchCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFSEARCH");
            if (takeoffSearchCommand != null)
            {
                mTakeoffSearch.ItemClick += (c, e) => takeoffSearchCommand.Execute();
                mTakeoffSearch.DataBindings.Add("Enabled", takeoffSearchCommand, "Enabled");
                mTakeoffSearch.DataBindings.Add("Down", takeoffSearchCommand, "Checked");
            }

            // Takeoff select command
            ACommand takeoffSelectionCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFSELECTION");
            if (takeoffSelectionCommand != null)
            {
                mTakeoffSelection.ItemClick += (c, e) => takeoffSelectionCommand.Execute();
                mTakeoffSelection.DataBindings.Add("Enabled", takeoffSelectionCommand, "Enabled");
                mTakeoffSelection.DataBindings.Add("Down", takeoffSelectionCommand, "Checked");
            }
        }

        /// <summary>
        /// Hooks the sheet menu's Popup event and then wires each sheet item. Every call attaches
        /// new handlers, so this method must run only once per form; a second call would make one
        /// click execute a command twice.
        /// </summary>
        private void InitializeSheetCommands()
        {
            //Subscribe to the sheet popup event
            mSheet.Popup += new EventHandler(mSheet_Popup);

            // Sheet property command
            ACommand SheetPropertyCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHEETPROPERTIES");
            if (SheetPropertyCommand != null)
            {
                mSheetProperties.ItemClick += (c, e) => SheetPropertyCommand.Execute();
                mSheetProperties.DataBindings.Add("Enabled", SheetPropertyCommand, "Enabled");
                mSheetProperties.DataBindings.Add("Down", SheetPropertyCommand, "Checked");
            }

            // Sheet compare command
            ACommand SheetCompareCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("COMPARE");
            if (SheetCompareCommand != null)
            {
                mSheetCompare.ItemClick += (c, e) => SheetCompareCommand.Execute();
                mSheetCompare.DataBindings.Add("Enabled", SheetCompareCommand, "Enabled");
                mSheetCompare.DataBindings.Add("Down", SheetCompareCommand, "Checked");
            }

            // Sheet additions command
            ACommand SheetAdditionsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ADDITIONS");
            if (SheetAdditionsCommand != null)
            {
                mSheetDisplayAdditions.ItemClick += (c, e) => SheetAdditionsCommand.Execute();
                mSheetDisplayAdditions.DataBindings.Add("Enabled", SheetAdditionsCommand, "Enabled");
                // The additions, deletions and legend items bind their Checked property to the
                // command's Checked, whereas the other sheet items bind Down.
                mSheetDisplayAdditions.DataBindings.Add("Checked", SheetAdditionsCommand, "Checked");
            }

            // Sheet Deletions command
            ACommand SheetDeletionsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("DELETIONS");
            if (SheetDeletionsCommand != null)
            {
                mSheetDisplayDeletions.ItemClick += (c, e) => SheetDeletionsCommand.Execute();
                mSheetDisplayDeletions.DataBindings.Add("Enabled", SheetDeletionsCommand, "Enabled");
                mSheetDisplayDeletions.DataBindings.Add("Checked", SheetDeletionsCommand, "Checked");
            }

            // Sheet Compare Options commaned
            ACommand SheetCompareOptionsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("COMPARE_OPTIONS");
            if (SheetCompareOptionsCommand != null)
            {
                mSheetDisplayOptions.ItemClick += (c, e) => SheetCompareOptionsCommand.Execute();
                mSheetDisplayOptions.DataBindings.Add("Enabled", SheetCompareOptionsCommand, "Enabled");
                mSheetDisplayOptions.DataBindings.Add("Down", SheetCompareOptionsCommand, "Checked");
            }

            // Sheet Legend command
            ACommand SheetLegendCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHEET_LEGEND");
            if (SheetLegendCommand != null)
            {
                mSheetLegend.ItemClick += (c, e) => SheetLegendCommand.Execute();
                mSheetLegend.DataBindings.Add("Enabled", SheetLegendCommand, "Enabled");
                mSheetLegend.DataBindings.Add("Checked", SheetLegendCommand, "Checked");
            }

            ACommand SheetScaleCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SCALE");
            if (SheetScaleCommand != null)
            {
                mSheetScale.ItemClick += (c, e) => SheetScaleCommand.Execute();
                mSheetScale.DataBindings.Add("Enabled", SheetScaleCommand, "Enabled");
                mSheetScale.DataBindings.Add("Down", SheetScaleCommand, "Checked");
            }

            // The right-rotate item runs ROTATE_270 and the left-rotate item below runs ROTATE_90;
            // keep these pairings if the identifiers change.
            ACommand SheetRotateCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ROTATE_270");
            if (SheetRotateCommand != null)
            {
                mSheetRotateRight.ItemClick += (c, e) => SheetRotateCommand.Execute();
                mSheetRotateRight.DataBindings.Add("Enabled", SheetRotateCommand, "Enabled");
                mSheetRotateRight.DataBindings.Add("Down", SheetRotateCommand, "Checked");
            }

            ACommand SheetRotateLeftCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ROTATE_90");
            if (SheetRotateLeftCommand != null)
            {
                mSheetRotateLeft.ItemClick += (c, e) => SheetRotateLeftCommand.Execute();
                mSheetRotateLeft.DataBindings.Add("Enabled", SheetRotateLeftCommand, "Enabled");
                mSheetRotateLeft.DataBindings.Add("Down", SheetRotateLeftCommand, "Checked");
            }

            ACommand SheetRotate180Command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ROTATE_180");
            if (SheetRotate180Command != null)
            {
                mSheetRotate180.ItemClick += (c, e) => SheetRotate180Command.Execute();
                mSheetRotate180.DataBindings.Add("Enabled", SheetRotate180Command, "Enabled");
                mSheetRotate180.DataBindings.Add("Down", SheetRotate180Command, "Checked");
            }

            // AUTOPAN is wired here like the sheet items, with Down following the command's
            // Checked.
            ACommand autoPanCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("AUTOPAN");
            if (autoPanCommand != null)
            {
                mAutoPan.ItemClick += (c, e) => autoPanCommand.Execute();
                mAutoPan.DataBindings.Add("Enabled", autoPanCommand, "Enabled");
                mAutoPan.DataBindings.Add("Down", autoPanCommand, "Checked");
            }
        }

        /// <summary>
        /// Debug items get only an Enabled binding and a click handler, with no Down or Checked
        /// binding, so they never display the command's Checked state.
        /// </summary>
        private void InitializeDebugCommands()
        {
            ACommand GCCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("DBGGARBAGECOLLECT");
            if (GCCommand != null)
            {
                // Here Enabled is bound before the click handler is attached, the reverse of the
                // report and sheet items. Neither step depends on the other, so the order has no
                // effect.
                mDebugDotNetGarbageCollectNow.DataBindings.Add("Enabled", GCCommand, "Enabled");
                mDebugDotNetGarbageCollectNow.ItemClick += (c, e) => GCCommand.Execute();
            }

            ACommand CrashNowCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("DBGFORCECRASH");
            if (CrashNowCommand != null)
            {
                mDebugForceUnhandledException.DataBindings.Add("Enabled", CrashNowCommand, "Enabled");
                mDebugForceUnhandledException.ItemClick += (c, e) => CrashNowCommand.Execute();
            }
        }

        /// <summary>
        /// Help items follow the debug pattern: Enabled is bound, a click runs the command, and
        /// there is no check-state binding.
        /// </summary>
        private void InitializeHelpCommands()
        {
            ACommand HelpProductCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("HELPPRODUCT");
            if (HelpProductCommand != null)
            {
                mHelpProductHelp.DataBindings.Add("Enabled", HelpProductCommand, "Enabled");
                mHelpProductHelp.ItemClick += (c, e) => HelpProductCommand.Execute();
            }

            ACommand GettingStartedCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("GETTINGSTARTED");
            if (GettingStartedCommand != null)
            {
                mGettingStartedHelp.DataBindings.Add("Enabled", GettingStartedCommand, "Enabled");
                mGettingStartedHelp.ItemClick += (c, e) => GettingStartedCommand.Execute();
            }

            ACommand RegisterCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("REGISTER");
            if (RegisterCommand != null)
            {
                mHelpRegister.DataBindings.Add("Enabled", RegisterCommand, "Enabled");
                mHelpRegister.ItemClick += (c, e) => RegisterCommand.Execute();
            }

            ACommand CustomerInvolvementProgramCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("CIP");
            if (CustomerInvolvementProgramCommand != null)
            {
                mHelpCIP.DataBindings.Add("Enabled", CustomerInvolvementProgramCommand, "Enabled");
                mHelpCIP.ItemClick += (c, e) => CustomerInvolvementProgramCommand.Execute();
            }

            ACommand AboutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ABOUT");
            if (AboutCommand != null)
            {
                mHelpAbout.DataBindings.Add("Enabled", AboutCommand, "Enabled");
                mHelpAbout.ItemClick += (c, e) => AboutCommand.Execute();
            }
        }

        /// <summary>
        /// Only stores the clicked entry's index in mActiveRecentFileIndex; nothing is opened here.
        /// The value stays until the next click overwrites it.
        /// </summary>
        private void RecentFileBarList_ListItemClick(object sender, ListItemClickEventArgs e)
        {
            mActiveRecentFileIndex = e.Index;
        }

        /// <summary>
        /// Both core controls are docked to fill mWorkingArea, so they overlap completely, and
        /// which one shows depends on their visibility and z-order, not on layout. The contextual
        /// toolbar handler is created only after both controls are in place, and it receives the
        /// whole takeoff instance.
        /// </summary>
        private void InitializeCoreControls()
        {
            // Viewer control
            mTakeoffInstance.TakeoffCore.ViewerControl.Dock = DockStyle.Fill;
            mWorkingArea.Controls.Add(mTakeoffInstance.TakeoffCore.ViewerControl);

            // Report viewer control
            mTakeoffInstance.TakeoffCore.ReportViewer.Dock = DockStyle.Fill;
            mWorkingArea.Controls.Add(mTakeoffInstance.TakeoffCore.ReportViewer);

            mContextualToolbarHandler = new ToolbarHandler(mContextualToolbar, mTakeoffInstance);
        }

        /// <summary>
        /// Sets Checked to false on a fixed list of commands: the linear, area and backout takeoff
        /// tools, the zoom, orbit and turntable commands, and the shape tools. A new tool whose
        /// check state must reset here has to be added to this list.
        /// </summary>
        private void mToolbar_ClearCommandCheckState(object sender, EventArgs e)
        {
            // None of these lookups is checked for null. Every listed identifier must therefore
            // exist in the core, or the handler throws NullReferenceException partway through,
            // leaving the earlier commands cleared and the later ones unchanged.
            ACommand c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFPOLYLINELINEAR");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFONECLICKLINEAR");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFRECTANGLELINEAR");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCIRCLELINEAR");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFRECTANGLEAREA");
            c.Checked = false;

            // Area polyline command; cleared like the other area tools.
            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFPOLYLINEAREA");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCIRCLEAREA");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFPOLYLINEBACKOUT");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFRECTANGLEBACKOUT");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFARCBACKOUT");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCIRCLEBACKOUT");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TAKEOFFCOUNTBACKOUT");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ZOOM");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ZOOMRECT");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("ORBIT");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("TURNTABLE");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPELINE");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPEPOLYLINE");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPERECTANGLE");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPEELLIPSE");
            c.Checked = false;

            c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHAPEFREEHAND");
            c.Checked = false;
        }

        /// <summary>
        /// Uses sender.ToString() as the command identifier, so the sender's string form must match
        /// a registered identifier exactly. For a sender whose ToString() returns "ZOOM", the ZOOM
        /// command runs and is then marked checked. A string that matches no command does nothing.
        /// </summary>
        private void mToolbar_TakeoffCommandExecute(object sender, EventArgs e)
        {
            ACommand c = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(sender.ToString());
            if (c != null)
            {
                // Checked is set after Execute, so it ends up true whatever Execute left it as.
                c.Execute();
                c.Checked = true;
            }
        }

        private void mToolbar_ItemValueChange(object sender, ItemValueChangeEventArgs e)
        {
        }

        #endregion Private Methods
    }
}
