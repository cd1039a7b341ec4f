/*
 * Connects the form's File and Edit menu items to command objects that TakeoffCore looks up by
 * identifier. InitializeCommandHandlers runs one initializer per menu. Each initializer looks up a
 * command once, attaches a click delegate that runs it, and data-binds the item's Enabled and Down
 * properties to the command's Enabled and Checked, using the property names in E. A few items skip
 * the captured command and run through TakeoffCommandsManager by identifier instead. Paste
 * availability is the one state pushed from here: mEdit_Popup and the EntitiesCopied handler set
 * the paste command's Enabled, and the binding carries that value to mEditPaste. Commands must
 * already be registered in TakeoffCore when these initializers run, because each lookup happens
 * only once.
 */
using System;
using DevExpress.XtraBars;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Commands;
using Autodesk.Takeoff.Common.MeasureEntities;

namespace Autodesk.Takeoff.UI.Forms
{
    public sealed partial class TakeoffForm : ITakeoffForm
    {
        /// <summary>
        /// Subscribe all sub menu & subMenu item clicked events.
        /// </summary>
        private void InitializeCommandHandlers()
        {
            #region All Sub-Menu & SubMenu-Item Click Event Handler

            /// File menu...
            InitializeFileMenuCommands();

            /// Edit menu...
            InitializeEditMenuCommands();

            // not all of them are process as commands.
            /// View menu...
            InitializeViewMenuCommands();

            /// Report menu...
            InitializeReportCommands();

            /// Takeoff menu...
            InitializeTakeoffCommands();

            /// Sheet menu..
            InitializeSheetCommands();

            /// Debug menu...
            InitializeDebugCommands();

            /// Help menu...
            InitializeHelpCommands();
            #endregion /// End of sub menu & sub.
            // not all of commands are process as commands.
        }

        /// <summary>
        /// File commands handle...
        /// </summary>
        private void InitializeFileMenuCommands()
        {
            // Each menu item is wired only when its command exists, so an item whose command is
            // absent gets no click handler and no binding.
            ACommand newProjectCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_NEWPROJECT);
            // With a null lookup the item gets no binding, so its Enabled and Down keep whatever
            // values they already had, and clicking it does nothing through this code.
            if (null != newProjectCommand)
            {
                // The anonymous delegate captures the local newProjectCommand. A click therefore
                // runs the instance found at wiring time, even if TakeoffCore later returns a
                // different object for the same identifier.
                mFileNewProject.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    newProjectCommand.Execute();
                };
                // These bindings make the item follow the command's Enabled and Checked state
                // without polling.
                mFileNewProject.DataBindings.Add(E.ENABLED, newProjectCommand, E.ENABLED);
                // The two sides use different names here. The bar item shows a pressed look
                // through its Down property, and the command exposes that state as Checked.
                mFileNewProject.DataBindings.Add(E.DOWN, newProjectCommand, E.CHECKED);
            }
            // The lookup here serves only the null guard and the two bindings below. The click
            // handler does not use the captured object.
            ACommand openCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_OPEN);
            if (null != openCommand)
            {
                // Null is passed as the second argument, as in the other by-identifier calls in
                // this file.
                mFileOpen.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    // Open goes through the commands manager by identifier instead of calling
                    // openCommand.Execute, although openCommand still drives the item's state.
                    mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CMD_OPEN, null);
                };
                mFileOpen.DataBindings.Add(E.ENABLED, openCommand, E.ENABLED);
                mFileOpen.DataBindings.Add(E.DOWN, openCommand, E.CHECKED);
            }
            // One command serves the recent-file list, but its bindings go to the parent menu. The
            // list's own Enabled and Down are not bound.
            ACommand recentFileCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_RECENTFILE);
            if (null != recentFileCommand)
            {
                // Picking an entry in the recent list and clicking the list item are handled
                // separately. The enabled binding sits on the parent mFileOpenRecent menu, not on
                // the list.
                mRecentFileBarList.ListItemClick += new DevExpress.XtraBars.ListItemClickEventHandler(RecentFileBarList_ListItemClick);
                // This handler fires for a click on the list item itself. A click on an entry
                // inside the list is routed to RecentFileBarList_ListItemClick, which was attached
                // on the line above.
                mRecentFileBarList.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    recentFileCommand.Execute();
                };
                mFileOpenRecent.DataBindings.Add(E.ENABLED, recentFileCommand, E.ENABLED);
            }
            // Close is the only command in this method that drives state for items other than its
            // own. Removing it or renaming its identifier also leaves both import menus unbound.
            ACommand closeFileCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_CLOSE);
            if (null != closeFileCommand)
            {
                mFileClose.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    closeFileCommand.Execute();
                };
                mFileClose.DataBindings.Add(E.ENABLED, closeFileCommand, E.ENABLED);
                mFileClose.DataBindings.Add(E.DOWN, closeFileCommand, E.CHECKED);

                // The import menus take their state from the Close command, so they are enabled
                // only when closing is, and that presumes an open project.
                mFileImportTemplatesMenu.DataBindings.Add(E.ENABLED, closeFileCommand, E.ENABLED);
                mFileImportTemplatesMenu.DataBindings.Add(E.DOWN, closeFileCommand, E.CHECKED);

                mFileImportSheetsMenu.DataBindings.Add(E.ENABLED, closeFileCommand, E.ENABLED);
                mFileImportSheetsMenu.DataBindings.Add(E.DOWN, closeFileCommand, E.CHECKED);

            }
            // Save and Save As follow the same pattern: execute on click, with Enabled and Down
            // mirrored from the command.
            ACommand saveCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVE);
            if (null != saveCommand)
            {
                mFileSave.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    saveCommand.Execute();
                };
                mFileSave.DataBindings.Add(E.ENABLED, saveCommand, E.ENABLED);
                mFileSave.DataBindings.Add(E.DOWN, saveCommand, E.CHECKED);
            }
            ACommand saveAsCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVEAS);
            if (null != saveAsCommand)
            {
                mFileSaveAs.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    saveAsCommand.Execute();
                };
                mFileSaveAs.DataBindings.Add(E.ENABLED, saveAsCommand, E.ENABLED);
                mFileSaveAs.DataBindings.Add(E.DOWN, saveAsCommand, E.CHECKED);
            }
            // The identifier is for project settings, but the item wired to it is
            // mFileChangePassword. No separate settings item is wired in this method.
            ACommand projectSettingCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PROJECTSETTING);
            if (null != projectSettingCommand)
            {
                // The change-password item runs the project settings command.
                mFileChangePassword.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    projectSettingCommand.Execute();
                };
                mFileChangePassword.DataBindings.Add(E.ENABLED, projectSettingCommand, E.ENABLED);
                mFileChangePassword.DataBindings.Add(E.DOWN, projectSettingCommand, E.CHECKED);
            }
            // Publish binds only Enabled. Its Down state is never driven by the command.
            ACommand publishToDWFCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PUBLISHTODWF);
            if (null != publishToDWFCommand)
            {
                mFilePublishToDWF.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    publishToDWFCommand.Execute();
                };
                mFilePublishToDWF.DataBindings.Add(E.ENABLED, publishToDWFCommand, E.ENABLED);
            }
            // Import sheets and import templates are wired unconditionally and run by identifier;
            // their state comes from the Close command bindings above.
            mFileImportSheetsMenu.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                 // This delegate is attached outside any lookup guard, so the click handler exists
                 // even when no import command is registered. Its enabled state still depends on
                 // the Close command being present.
                 mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CMD_IMPORT, null);
            };

            // Templates are imported by running CMD_ADDTEMPLATE through the manager, with no
            // captured command object.
            mFileImportTemplatesMenu.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
               mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CMD_ADDTEMPLATE,null); 
            };


            // The save-report command is wired to the Export Report menu item, not to a Save item.
            ACommand saveReportCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVEREPORT);
            if (null != saveReportCommand)
            {
                mFileExportReportMenu.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    saveReportCommand.Execute();
                };
                mFileExportReportMenu.DataBindings.Add(E.ENABLED, saveReportCommand, E.ENABLED);
                mFileExportReportMenu.DataBindings.Add(E.DOWN, saveReportCommand, E.CHECKED);
            }

            // The template export click is always wired, and its enabled state is set in
            // mFileExport_Popup instead of through a binding.
            mFileExportTemplateMenu.ItemClick += delegate(Object sender, ItemClickEventArgs e)
            {
                // Unlike the workbook export, this item has no data binding, so nothing here
                // resets its Enabled after mFileExport_Popup sets it.
                mTakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, null);
            };

            ACommand exportCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_EXPORT);
            if (null != exportCommand)
            {
                mFileExportWorkbookMenu.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    exportCommand.Execute();
                };
                // This binding also drives mFileExportWorkbookMenu.Enabled, which
                // mFileExport_Popup sets directly whenever the menu opens.
                mFileExportWorkbookMenu.DataBindings.Add(E.ENABLED, exportCommand, E.ENABLED);
                mFileExportWorkbookMenu.DataBindings.Add(E.DOWN, exportCommand, E.CHECKED);
            }

            // The generic print command drives the sheets-and-models item. Workbook and report
            // printing use their own identifiers below.
            ACommand printCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PRINT);
            if (null != printCommand)
            {
                mFilePrintSheetsModels.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    printCommand.Execute();
                };
                mFilePrintSheetsModels.DataBindings.Add(E.ENABLED, printCommand, E.ENABLED);
                mFilePrintSheetsModels.DataBindings.Add(E.DOWN, printCommand, E.CHECKED);
            }
            ACommand printWorkbookCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PRINTWORKBOOK);
            if (null != printWorkbookCommand)
            {
                mFilePrintWorkbook.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    printWorkbookCommand.Execute();
                };
                mFilePrintWorkbook.DataBindings.Add(E.ENABLED, printWorkbookCommand, E.ENABLED);
                mFilePrintWorkbook.DataBindings.Add(E.DOWN, printWorkbookCommand, E.CHECKED);
            }

            // Each print item is guarded separately, so any subset of the three print commands can
            // be missing without affecting the others.
            ACommand printReportCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PRINTREPORT);
            if (null != printReportCommand)
            {
                mFilePrintReport.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    printReportCommand.Execute();
                };
                mFilePrintReport.DataBindings.Add(E.ENABLED, printReportCommand, E.ENABLED);
                mFilePrintReport.DataBindings.Add(E.DOWN, printReportCommand, E.CHECKED);
            }

            // Exit uses the same execute-and-bind pattern. The form does not handle the closing
            // itself in this handler.
            ACommand exitCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_EXIT);
            if (null != exitCommand)
            {
                mFileExit.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    exitCommand.Execute();
                };
                mFileExit.DataBindings.Add(E.ENABLED, exitCommand, E.ENABLED);
                mFileExit.DataBindings.Add(E.DOWN, exitCommand, E.CHECKED);
            }
        }

       

        /// <summary>
        /// Edit commands handle.
        /// </summary>
        private void InitializeEditMenuCommands()
        {
            // The Popup handler recomputes paste availability every time the Edit menu opens.
            mEdit.Popup += new EventHandler(mEdit_Popup);
            // Every Edit item except Copy is looked up by a CommandIdentifiers constant. Each is
            // wired only when its lookup succeeds.
            ACommand undoCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_UNDO);
            if (null != undoCommand)
            {
                mEditUndo.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    undoCommand.Execute();
                };
                mEditUndo.DataBindings.Add(E.ENABLED, undoCommand, E.ENABLED);
                mEditUndo.DataBindings.Add(E.DOWN, undoCommand, E.CHECKED);
            }
            ACommand redoCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_REDO);
            if (null != redoCommand)
            {
                mEditRedo.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    redoCommand.Execute();
                };
                mEditRedo.DataBindings.Add(E.ENABLED, redoCommand, E.ENABLED);
                mEditRedo.DataBindings.Add(E.DOWN, redoCommand, E.CHECKED);
            }
            ACommand cutCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_CUT);
            if (null != cutCommand)
            {
                mEditCut.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    cutCommand.Execute();
                };
                mEditCut.DataBindings.Add(E.ENABLED, cutCommand, E.ENABLED);
                mEditCut.DataBindings.Add(E.DOWN, cutCommand, E.CHECKED);
            }
            // Copy is looked up by the literal "COPYSELECTED" and not by a CommandIdentifiers
            // constant.
            ACommand copyCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("COPYSELECTED");
            // Because the lookup uses a literal string, a command registered under a different
            // spelling leaves Copy unwired without any error.
            if (null != copyCommand)
            {
                mEditCopy.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    copyCommand.Execute();
                };
                mEditCopy.DataBindings.Add(E.ENABLED, copyCommand, E.ENABLED);
                mEditCopy.DataBindings.Add(E.DOWN, copyCommand, E.CHECKED);
            }
            // Paste's Enabled is written from three places: the command itself, mEdit_Popup, and
            // the EntitiesCopied handler. All of them reach mEditPaste through the Enabled binding
            // below.
            ACommand pasteCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PASTE);
            if (null != pasteCommand)
            {
                mEditPaste.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    pasteCommand.Execute();
                };
                // This binding is the only path by which the popup and copy handlers change
                // mEditPaste. Without it, their writes to cmd.Enabled would not show on the menu
                // item.
                mEditPaste.DataBindings.Add(E.ENABLED, pasteCommand, E.ENABLED);
                mEditPaste.DataBindings.Add(E.DOWN, pasteCommand, E.CHECKED);
            }
            ACommand deleteCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_DELETE);
            if (null != deleteCommand)
            {
                mEditDelete.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    deleteCommand.Execute();
                };
                mEditDelete.DataBindings.Add(E.ENABLED, deleteCommand, E.ENABLED);
                mEditDelete.DataBindings.Add(E.DOWN, deleteCommand, E.CHECKED);
            }
            ACommand selectAllCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SELECTALL);
            if (null != selectAllCommand)
            {
                mEditSelectAll.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    selectAllCommand.Execute();
                };
                mEditSelectAll.DataBindings.Add(E.ENABLED, selectAllCommand, E.ENABLED);
                mEditSelectAll.DataBindings.Add(E.DOWN, selectAllCommand, E.CHECKED);
            }
            // Preferences are wired like the other Edit items. The identifier and local name are
            // used as they stand.
            ACommand preferecesCommand = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PREFERECES);
            if (null != preferecesCommand)
            {
                mEditPreferences.ItemClick += delegate(Object sender, ItemClickEventArgs e)
                {
                    preferecesCommand.Execute();
                };
                mEditPreferences.DataBindings.Add(E.ENABLED, preferecesCommand, E.ENABLED);
                mEditPreferences.DataBindings.Add(E.DOWN, preferecesCommand, E.CHECKED);
            }
        }

        /// <summary>
        /// Runs each time the Edit menu opens, via the subscription at the top of
        /// InitializeEditMenuCommands. It builds a fresh EditPasteMenuState on every call rather
        /// than caching one, so availability reflects the instance's state at that moment.
        /// </summary>
        void mEdit_Popup(object sender, EventArgs e)
        {
            // Setting Enabled on the command updates mEditPaste through its data binding. A
            // missing paste command makes this throw, unlike the null checks used during wiring.
            ACommand cmd = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PASTE);
            // For example, if Enable evaluates to false, cmd.Enabled becomes false. The binding
            // then disables mEditPaste before the menu is drawn, and a click cannot reach
            // pasteCommand.Execute.
            cmd.Enabled =  new Autodesk.Takeoff.UI.MenuState.EditPasteMenuState(mTakeoffInstance).Enable;
        }

        /// <summary>
        /// Paste availability is refreshed after a copy as well, so the toolbar state is right
        /// without opening the menu.
        /// </summary>
        void TakeoffEventManager_EntitiesCopied(object sender, Autodesk.Takeoff.Common.Events.EntitiesCopiedEventArgs e)
        {
            // As in mEdit_Popup, the lookup result is used without a null check.
            ACommand cmd = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_PASTE);
            // Because this runs right after a copy, a paste toolbar or menu item bound to the
            // command becomes enabled without waiting for the Edit menu to open.
            cmd.Enabled = new Autodesk.Takeoff.UI.MenuState.EditPasteMenuState(mTakeoffInstance).Enable;
        }


        /// <summary>
        /// The names of the properties that the menu items are bound to.
        /// </summary>
        private static class E
        {
            /// <summary>
            /// The bindings resolve these names at runtime on both the bar item and the command, so
            /// they must match the public property names exactly. The compiler does not check them.
            /// </summary>
            public const string ENABLED = "Enabled";
            /// <summary>
            /// Used only as the bar-item side of a binding, paired with CHECKED on the command
            /// side.
            /// </summary>
            public const string DOWN = "Down";
            /// <summary>
            /// Used only as the command side of a binding. Bar items are bound through DOWN
            /// instead.
            /// </summary>
            public const string CHECKED = "Checked";
        }
    }
}
