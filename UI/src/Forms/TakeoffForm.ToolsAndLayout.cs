/*
 * Keeps the tool palette's buttons mutually exclusive, saves and restores the main window's size
 * and place, and resets the dock panels and toolbars to a default layout. A message hook raises a
 * "MainMenuShown" core event when the top menu area is clicked, and repaints the viewer after the
 * window is restored. The layout reset runs in a fixed order: UnCheckWindow closes panels and
 * clears the dock manager, then the toolbars are re-docked, then CheckWindow reopens the default
 * windows, with mbResetLayout set during the last two steps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Docking;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Takeoff2D;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Forms;
using Autodesk.Takeoff.Utilities.Vector;
using Autodesk.Takeoff.Utilities.Utility;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.UI.Application;
using Autodesk.Takeoff.UI.Application.Localization;
using Autodesk.Takeoff.UI.Commands;
using Autodesk.Takeoff.UI.Controls;
using Autodesk.Takeoff.UI.DataViewer;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette;
using Autodesk.Takeoff.UI.Error;
using Autodesk.Takeoff.UI.Hotkey;
using Autodesk.Takeoff.UI.MenuState;
using Autodesk.Takeoff.UI.PropGrid.Support;
using Autodesk.Takeoff.UI.Worksheet;
using Autodesk.Takeoff.UI.Worksheet.ActiveState;
using Autodesk.Takeoff.UI.Worksheet.Filter;
using Autodesk.Takeoff.UI.Worksheet.Ware;
using Autodesk.Takeoff.UI.Worksheet.WorkbookView;
using Autodesk.Takeoff.UI.Worksheet.WorkbookView.DataView;
using Autodesk.Takeoff.UI.Worksheet.WorkbookView.DataView.Design;
using Autodesk.Takeoff.UI.Worksheet.WorkbookView.Designer;
using Autodesk.Takeoff.Calculate.FormulaHandler;
using Autodesk.Takeoff.Takeoff2D.Commands;
using Autodesk.Takeoff.Takeoff2D.Events;
using Autodesk.Takeoff.ContentBrowser.UI;

namespace Autodesk.Takeoff.UI.Forms
{
    public sealed partial class TakeoffForm : Form, ITakeoffForm
    {
        private void InitializeToolHotkeys()
        {
            // The manager is built over the takeoff instance and the bar manager, and its hotkeys
            // are loaded straight after it is built.
            mHotkeyManager = new HotkeyManager(mTakeoffInstance, mBarManager);
            mHotkeyManager.LoadHotkeys();
        }

        /// <summary>
        /// mHCBControl is created here, so DocumentsControl and HContentBrowser return this
        /// instance once this method has run.
        /// </summary>
        private void InitializeTakeoffControls()
        {
            //create the workbookProcessor
            mTakeoffListPalette = new TakeoffListPaletteControl(mTakeoffInstance);
            mWorkbookProcessor = Autodesk.Takeoff.Workbook.Processor.WorkbookProcessor.CreateWorkbookProcessor(mTakeoffInstance,this);
            mHCBControl = new ContentBrowserTreeControl(mTakeoffInstance);
        }

        internal void ClearCommandState()
        {
            // Unchecks every tool command; an empty list leaves nothing changed.
            if (mToolCommands.Count > 0)
            {
                foreach (ACommand command in mToolCommands)
                {
                    command.Checked = false;
                }
            }
        }

        internal void DisableToolCommands()
        {
            // Disables every tool command but leaves their checked state as it is.
            if (mToolCommands.Count > 0)
            {
                foreach (ACommand command in mToolCommands)
                {
                    command.Enabled = false;
                }
            }
        }

        /// <summary>
        /// For QC selected Group Button event, set the previous action to selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mToolGroup_Invoked(object sender, EventArgs e)
        {
            // Senders that are not GroupBarButtonItem are ignored; otherwise RefreshUI gets null,
            // which matches no button, so every palette button is released.
            GroupBarButtonItem item = sender as GroupBarButtonItem;
            if (item == null)
                return;
            RefreshUI(null);
        }

        private void mTool_DownChanged(object sender, ItemClickEventArgs e)
        {
            BarButtonItem tool = e.Item as BarButtonItem;
            if (tool == null)
                return;
            // Only a button going down is handled, so releasing a button does not touch the
            // others.
            if (!tool.Down)
                return;
            RefreshUI(tool);
        }

        /// <summary>
        /// Releases every palette button except the given one, which makes the palette act as a
        /// radio group; links whose item is not a BarButtonItem are skipped.
        /// </summary>
        private void RefreshUI(BarButtonItem item)
        {
            foreach (BarItemLink link in mToolPaletteBar.ItemLinks)
            {
                BarButtonItem otherTool = link.Item as BarButtonItem;
                if (otherTool == null || otherTool == item)
                    continue;
                otherTool.Down = false;
            }
        }

        private void InitializeLocalSettings()
        {
            // The form is hidden while fully transparent, and its opacity is set back before it is
            // shown again.
            this.Opacity = 0;
            Hide();
            this.Opacity = 100;
            // On first launch the form fills the primary screen's working area, which leaves out
            // the taskbar; otherwise the saved normal size and location are used.
            if (mTakeoffInstance.TakeoffSettings.FirstLaunch)
            {
                // if firstlauch is true, then size the form to the primary screen's working area
                Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                this.Size = new Size(workingArea.Width, workingArea.Height);
                this.Location = new Point(workingArea.X, workingArea.Y);
            }
            else
            {
                this.Size = mTakeoffInstance.TakeoffSettings.MainFormSize;
                this.Location = mTakeoffInstance.TakeoffSettings.MainFormLocation;
            }
            // Maximizing is applied after the normal bounds are set, so restoring from maximized
            // goes back to those bounds.
            if (mTakeoffInstance.TakeoffSettings.MainFormMaximized)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            this.SetRecentFileList(mTakeoffInstance.TakeoffSettings.RecentFileList);
        }

        private void SaveLocalSettings()
        {
            // Only the Normal state saves size and location and clears FirstLaunch. Any other
            // state, Minimized included, is stored as maximized with location (0, 0) and returns
            // early, so the last normal size is kept and FirstLaunch is not changed.
            if (this.WindowState == FormWindowState.Normal)
                mTakeoffInstance.TakeoffSettings.MainFormMaximized = false;
            else
            {
                mTakeoffInstance.TakeoffSettings.MainFormMaximized = true;
                mTakeoffInstance.TakeoffSettings.MainFormLocation = new Point(0, 0);
                return;
            }
            mTakeoffInstance.TakeoffSettings.MainFormSize = this.Size;
            mTakeoffInstance.TakeoffSettings.MainFormLocation = this.Location;
            mTakeoffInstance.TakeoffSettings.FirstLaunch = false;
        }

        #region ForceEMS
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void DefWndProc(ref Message m)
        {
            // Win32 message and command values used by the hook below.
            const int WM_PARENTNOTIFY = 0x0210;
            const int WM_LBUTTONDOWN = 0x0201;
            const int WM_SYSCOMMAND = 0x112;
            const int SC_RESTORE = 0xf120;
            if (m.Msg == WM_PARENTNOTIFY)
            {
                // The low 16 bits of WParam carry the child's event message, so the cast keeps
                // 0x0201 from a value such as 0x00050201.
                if ((short)(int)m.WParam == WM_LBUTTONDOWN)
                {
                    // Mono packs into LParam the click point in the clicked child's own coordinates, not
                    // the form's, so the pointer's place on the form is taken.
                    Point clientPoint = PointToClient(MousePosition);
                    // Clicks count only while the main menu is docked at the top and the pointer
                    // is inside the top dock area.
                    if (mMainMenu.DockStyle == BarDockStyle.Top)
                    {
                        if (barDockControlTop.Bounds.Contains(clientPoint))
                        {
                            OnTakeoffMenuItemClick(EventArgs.Empty);
                        }
                    }
                }
            }
            // The base handler runs before the restore check, so the window has already been
            // restored when the viewer is refreshed.
            base.DefWndProc(ref m);
            if (m.Msg == WM_SYSCOMMAND)
            {
                // The low four bits of a system command value are masked off, so for example
                // 0xF122 & 0xFFF0 gives 0xF120 and still matches SC_RESTORE.
                if (((int)m.WParam & 0xFFF0) == SC_RESTORE)
                {
                    if (mTakeoffInstance.TakeoffCore.ViewerControl != null && mTakeoffInstance.TakeoffCore.ViewerControl.Visible)
                    {
                        // Hiding and then showing the visible viewer makes it redraw after the
                        // restore.
                        mTakeoffInstance.TakeoffCore.ViewerControl.Visible = false;
                        mTakeoffInstance.TakeoffCore.ViewerControl.Visible = true;
                    }
                }
            }
        }

        private void OnTakeoffMenuItemClick(EventArgs e)
        {
            ((IEventNotifier)mTakeoffInstance.TakeoffCore.CoreEventManager).Notify<EventArgs>("MainMenuShown", EventArgs.Empty);
        }
        #endregion

        #region Tool Menu
        private void UnCheckWindow()
        {
            // For each window command, the first dock panel whose ID matches the command's id is
            // closed. All panels are then cleared from the dock manager.
            foreach (KeyValuePair<string, ACommand> c in mWindowCommandDictionary)
            {
                foreach (DockPanel dp in mDockManager.Panels)
                {
                    if (dp != null && dp.ID == c.Value.CommandId)
                    {
                        dp.Close();
                        break;
                    }
                }
            }
            this.mDockManager.Clear();
        }

        private void CheckWindow()
        {
            // Windows are reopened in this order by running each one's command; names that have no
            // command in the dictionary are skipped.
            string[] defaultWindows =
                    {
                        "VIEWWORKBOOK",
                        "VIEWDOCUMENTS",
                        "VIEWTLP",
                        "VIEWPROPERTIES",
                        "VIEWNAVIGATOR",
						"VIEWMODELS"
                    };


            DockPanel activedPanel = null;
            // i holds the array length and j steps through the names in order.
            for(int i= defaultWindows.Length,j=0;j<i;j++)
            {
                string curWindow = defaultWindows[j];
                if (mWindowCommandDictionary.ContainsKey(curWindow))
                {
                    mWindowCommandDictionary[curWindow].Execute();
                    // The documents panel is picked up after its command has run, and is made
                    // active only after all the other windows have opened.
                    if(curWindow == "VIEWDOCUMENTS")
                        activedPanel = mDockManager.Panels[mWindowCommandDictionary[curWindow].CommandId];
                }
            }
            if (activedPanel != null)
                mDockManager.ActivePanel = activedPanel;
        }

        private void ResetToolPaletteBarAndToolBar()
        {
            // Both toolbar commands are unchecked and their bars hidden before the bars are moved.
            // The commands run again only after each bar has been placed in its default row.
            ACommand toolbar = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWTOOLS");
            ACommand contextualbar = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWTOOLBAR");
            contextualbar.Checked = false;
            toolbar.Checked = false;
            mToolPaletteBar.Visible = false;
            mContextualToolbar.Visible = false;

            mToolPaletteBar.DockCol = 0;
            // The tool palette goes to row 1 and the contextual toolbar to row 2, both at column 0
            // and docked at the top.
            mToolPaletteBar.DockRow = 1;
            mToolPaletteBar.Offset = 0;
            mToolPaletteBar.DockStyle = BarDockStyle.Top;
            mToolPaletteBar.ApplyDockRowCol();

            mContextualToolbar.DockCol = 0;
            mContextualToolbar.DockRow = 2;
            mContextualToolbar.Offset = 0;
            mContextualToolbar.DockStyle = BarDockStyle.Top;
            // The contextual toolbar may only float or dock at the top or bottom, not at the
            // sides.
            mContextualToolbar.CanDockStyle = BarCanDockStyle.Floating | BarCanDockStyle.Top | BarCanDockStyle.Bottom;
            mContextualToolbar.ApplyDockRowCol();

            toolbar.Execute();
            contextualbar.Execute();
        }

        private void ResetToDefaultLayout()
        {
            // mbResetLayout is set after the panels are closed and cleared, and stays set while
            // the toolbars are reset and the windows reopen.
            UnCheckWindow();
            mbResetLayout = true;
            ResetToolPaletteBarAndToolBar();
            CheckWindow();
            mbResetLayout = false;
        }

        private void ResetLayout()
        {
            // After the reset command runs, the primary screen's resolution and the monitor count
            // are stored in the settings.
            ACommand resetlayout = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("VIEWRESETLAYOUT");
            resetlayout.Execute();
            mTakeoffInstance.TakeoffSettings.LastDisplayResolution = Screen.PrimaryScreen.Bounds.Size;
            mTakeoffInstance.TakeoffSettings.LastMonitorCount = Screen.AllScreens.Length;
        }
        #endregion

        private void TakeoffForm_Activated(object sender, EventArgs e)
        {
            // mActivated tracks whether the form currently has activation.
            mActivated = true;
        }

        private void TakeoffForm_Deactivate(object sender, EventArgs e)
        {
            mActivated = false;
        }

        #region ISheetEditor - for backward compatibility from 1.0 to 2.0
        public System.Windows.Forms.Control DocumentsControl
        {
            get
            {
                // Returns the same content browser control as HContentBrowser.
                return mHCBControl;
            }
        }

        public IHContentBrowser HContentBrowser
        {
            get
            {
                return mHCBControl;
            }
        }
        #endregion

        /// <summary>
        /// Initialise the sheet menu check state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        
        private void mSheet_Popup(object sender, EventArgs e)
        {
             // The legend command's checked and enabled state are each read from a new
             // DocumentLegendMenuState each time the menu opens.
             ACommand command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("SHEET_LEGEND");
             command.Checked = new DocumentLegendMenuState(mTakeoffInstance).Checked;
             command.Enabled = new DocumentLegendMenuState(mTakeoffInstance).Enable;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components are disposed only when disposing is true, and the base form
            // is disposed either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
