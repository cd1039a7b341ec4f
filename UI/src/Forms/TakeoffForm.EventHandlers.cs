/*
 * Event handlers for the main takeoff form. They enable core controls once TakeoffCore reports it
 * is ready, and reset the dock layout when the monitor count or primary resolution differs from
 * the stored values. They run searches from the toolbar box and keep a search history, and save
 * settings when the user closes the form. Searches depend on the mbSearch flag, which the Return
 * key sets and which a project close or a finished search clears. Window size, location and
 * maximized state are written to TakeoffSettings as the form changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Commands;
using Autodesk.Takeoff.Common.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Messages;
using Autodesk.Takeoff.Common.Searches;
using Autodesk.Takeoff.Common.Sheets;
using Autodesk.Takeoff.Common.Widgets;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.MeasureEntities;
using Environment = System.Environment;

namespace Autodesk.Takeoff.UI.Forms
{
    public sealed partial class TakeoffForm : Form, ITakeoffForm
    {
        /// <summary>
        /// The event of a project is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            // Resets search state for the next project: the box becomes read-only with no history,
            // Return must arm mbSearch again, and the box shows its caption as placeholder text.
            DisableToolCommands();
            mSearchComboBox.ReadOnly = true;
            mSearchComboBox.Items.Clear();
            mbSearch = false;
            mSearchBox.EditValue = mSearchBox.Caption;
        }

        /// <summary>
        /// The event of tool changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolManager_ToolChanged(object sender, EventArgs e)
        {
            IToolsManager toolManager = sender as IToolsManager;
            if (null != toolManager)
            {
                BarButtonItem item;
                // A tool with no mapped button leaves all button states unchanged.
                if (mToolButtonMap.TryGetValue(toolManager.ActiveTool, out item))
                {
                    item.Down = true;
                }
            }
        }

        /// <summary>
        /// The event of mainform initialized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TakeoffForm_TakeoffCoreInitialized(object sender, EventArgs e)
        {
            // ToolsManager is reached through TakeoffCore, so the handler can only be attached
            // once the core is initialized.
            mTakeoffInstance.TakeoffCore.ToolsManager.ToolChanged += ToolManager_ToolChanged;

            //Restore dock windows layout when launch application.
            if (!mTakeoffInstance.TakeoffSettings.FirstLaunch)
            {
                // On first launch no saved layout is restored, so the default layout stays.
                RestoreLayoutFromXml(false);
            }
            InitializeCoreControls();
            mSearchBox.Enabled = true;

            // The bars of the window are loaded in MainFormInitialized events. Other event provide UI abilities to plugin for show it overall. 
            mTakeoffInstance.TakeoffCore.FormInitialized();
            CheckLayoutChange();
        }

        private void CheckLayoutChange()
        {
            Int32 monotorCount = Screen.AllScreens.Length;
            Size resolution = Screen.PrimaryScreen.Bounds.Size;
            
            // A stored count of -1 or an empty resolution means nothing is recorded yet. Such
            // values, and all values on first launch, are seeded with the current ones, so no
            // change is detected. For example, a stored count of 2 with 1 screen now gives
            // monitorChanged true and the layout is reset.
            if (IsFirstLaunch() || mTakeoffInstance.TakeoffSettings.LastMonitorCount == -1)
            {
                mTakeoffInstance.TakeoffSettings.LastMonitorCount = monotorCount;
            }
            if (IsFirstLaunch() || mTakeoffInstance.TakeoffSettings.LastDisplayResolution == Size.Empty)
            {
                mTakeoffInstance.TakeoffSettings.LastDisplayResolution = resolution;
            }

            Boolean monitorChanged = mTakeoffInstance.TakeoffSettings.LastMonitorCount != monotorCount;
            Boolean resolutionChanged = mTakeoffInstance.TakeoffSettings.LastDisplayResolution != resolution;
            
            if (resolutionChanged || monitorChanged)
            {
                ResetLayout();
            }

        }

        /// <summary>
        /// The search event when the edit value is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mSearchBox_EditValueChanged(object sender, EventArgs e)
        {
            String editorValue = mSearchBox.EditValue as String;
            // Non-string or empty values never start a search.
            if (String.IsNullOrEmpty(editorValue))
                return;

            String currentField = editorValue.Trim();

            // A search runs when Return has armed mbSearch or when the trimmed text matches a
            // history entry. After the search the flag is cleared, so the next change does not
            // search again until Return is pressed.
            if (mbSearch || mSearchComboBox.Items.Contains(currentField))
            {
                DoSearch();
                mbSearch = false;
            }
        }

        private void mSearchComboBox_Leave(object sender, EventArgs e)
        {
            mTakeoffInstance.BlockGlobalKeyboardEvents = false;
        }

        private void mSearchComboBox_Enter(object sender, EventArgs e)
        {
            // This is paired with Leave, so global keyboard events are blocked only while the
            // search combo has focus.
            mTakeoffInstance.BlockGlobalKeyboardEvents = true;
        }

        private void mSearchComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The first Return only arms the flag; a Return while already armed searches at
                // once. Either way the flag stays set afterwards.
                if (mbSearch)
                {
                    DoSearch();
                }
                mbSearch = true;
            }
        }

        private void DoSearch()
        {
            String searchText = mSearchBox.EditValue as string;
            System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
            // The search goes through the CMD_SEARCH command with the text in its Tag. The command
            // can set Cancel, and then the text is not added to history.
            ACommand cmd = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SEARCH);
            cmd.Tag = searchText;
            cmd.Execute(cea);
            if (!cea.Cancel)
            {
                SearchHistoryRecord(searchText);
            }
        }

        /// <summary>
        /// The history record of the search box: clear and insert the current field in the editbox.
        /// </summary>
        /// <param name="currentField"></param>
        private void SearchHistoryRecord(Object currentField)
        {
            if (null == currentField)
            {
                return;
            }
            // Pruning only happens once the history holds MAX or more entries.
            if (mSearchComboBox.Items.Count >= MAX)
            {
                for (Int32 i = 9; i < mSearchComboBox.Items.Count; i++)
                {
                    mSearchComboBox.Items.RemoveAt(i);
                }
            }
            Boolean isFound = false;
            // Entries are compared with Equals. An existing entry is neither duplicated nor moved,
            // and new entries go to the top at index 0.
            foreach (Object item in mSearchComboBox.Items)
            {
                if (currentField.Equals(item))
                {
                    isFound = true;
                    break;
                }
            }
            if (!isFound)
            {
                mSearchComboBox.Items.Insert(0, currentField);
            }
        }

        /// <summary>
        /// Clear the DockPanel and save the layout XML file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TakeoffForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Subscribers are notified first, so they can set e.Cancel before anything is saved or
            // torn down.
            if (null != TakeoffFormClosing)
                TakeoffFormClosing(this, e);

            // Settings are saved only when the user closes the form, not on shutdown or other
            // close reasons. The order is: each window command's settings, then local settings,
            // the dock layout, and finally user settings.
            if (CloseReason.UserClosing == e.CloseReason)
            {
                foreach (KeyValuePair<string, ACommand> kv in mWindowCommandDictionary)
                {
                    kv.Value.SaveSettings();
                }
                //Save local's settings (local.ini)
                SaveLocalSettings();
                //Save layout of Docking Window
                SaveDockLayoutToXml();
                //Save user's settings (workbook.config)
                mTakeoffInstance.TakeoffSettings.SaveLocalSettings();
            }

            // The bars are cleared only when no handler cancelled the close, so a cancelled close
            // keeps a working toolbar.
            if (!e.Cancel)
            {
                mBarManager.Bars.Clear();
            }
        }

        /// <summary>
        /// Save the form's location and size to the takeoff settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TakeoffForm_Resize(object sender, EventArgs e)
        {
            // Size and location are recorded only in the Normal state, so maximized bounds never
            // overwrite the restore bounds. Maximizing only sets the flag, and minimizing records
            // nothing.
            if (WindowState == FormWindowState.Normal)
            {
                mTakeoffInstance.TakeoffSettings.MainFormMaximized = false;
                mTakeoffInstance.TakeoffSettings.MainFormSize = Size;
                mTakeoffInstance.TakeoffSettings.MainFormLocation = Location;
            }
            if (FormWindowState.Maximized == WindowState)
            {
                mTakeoffInstance.TakeoffSettings.MainFormMaximized = true;
            }
        }

        /// <summary>
        /// Save the form's location to the takeoff settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TakeoffForm_Move(object sender, EventArgs e)
        {
            // Moves while maximized or minimized are ignored, for the same reason as in Resize.
            if (WindowState == FormWindowState.Normal)
            {
                mTakeoffInstance.TakeoffSettings.MainFormLocation = Location;
            }
        }

        private void TakeoffForm_Shown(object sender, EventArgs e)
        {
        }

        private void mFileExport_Popup(object sender, EventArgs e)
        {
          
            // Both menu states are worked out again each time the popup opens. The template menu's
            // state comes from FileExportTemplateMenuState.
            Autodesk.Takeoff.UI.MenuState.FileExportTemplateMenuState state =  new Autodesk.Takeoff.UI.MenuState.FileExportTemplateMenuState(mTakeoffInstance);
            this.mFileExportTemplateMenu.Enabled = state.Enable;

            // Workbook export needs three things at once: an active project, at least one defined
            // object, and enabled EXPORT plugins.
            if (mTakeoffInstance.ActiveProject != null && mTakeoffInstance.ActiveProject.EntityProcessor.HasDefinedObject() && mTakeoffInstance.TakeoffCore.IsEnablePlugins("EXPORT"))
            {
                this.mFileExportWorkbookMenu.Enabled = true;
            }
            else
            {
                this.mFileExportWorkbookMenu.Enabled = false;
            }

        }

        /// <summary>
        /// Gives code in the same assembly access to the form's bar manager.
        /// </summary>
        internal DevExpress.XtraBars.BarManager BarManager
        {
            get { return mBarManager; }
        }
    }
}
