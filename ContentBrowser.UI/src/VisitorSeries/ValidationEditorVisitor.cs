/*
 * Manages in-place title editing in a content browser tree list and turns an accepted edit into a
 * rename command. ShownEditor records the list, the focused node and the starting text, blocks
 * global keyboard shortcuts and hooks per-editor handlers. EditValueChanging tracks the latest
 * text, ValidatingEditor stores whether the title passed and Escape forces an invalid result. When
 * the editor hides, HiddenEditor renames a document element or comparison result if the text
 * changed and was valid, re-sorts the list and switches editing off; the editor's VisibleChanged
 * handler then unhooks the per-editor handlers and restores shortcuts.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils.Paint;
using DevExpress.XtraTreeList.Nodes;
using System.Drawing.Imaging;
using DevExpress.Utils;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.XmlComModel;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Core.CommandHandlers;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    class ValidationEditorVisitor : IFunctor<TreeList>
    {
        /// <summary>
        /// Latest text in the editor, updated on each value change; HiddenEditor compares it with
        /// the original to decide whether anything was renamed.
        /// </summary>
        private string mSavedLastEditorValue = string.Empty;
        private string mSavedOriginalValue = string.Empty;
        private ContentBrowserTreeList mTreeList=null;
        private ContentBrowserTreeListNode mNode=null;
        /// <summary>
        /// Outcome of the last validation, forced false by Escape and reset to true each time an
        /// editor is shown.
        /// </summary>
        private bool mValid = true;
        /// <summary>
        /// The list's CausesValidation before ApplyTo turned it off, restored in ReleaseFrom.
        /// </summary>
        bool mCausesValidation = true;

        private void mTreeList_HiddenEditor(object sender, EventArgs e)
        {

            // When the text ends where it started, nothing is committed and the re-sort and
            // Editable reset below are skipped as well.
            if (this.mSavedOriginalValue == this.mSavedLastEditorValue)
                return;
            
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;


            if (this.mValid)
            {
                if (mNode != null && mNode.Tag is IDocumentElement)
                {
                    IDocumentElement document = mNode.Tag as IDocumentElement;
                    // Document elements are renamed through a command object carrying the old
                    // title and the new name, handed to the core's command event.
                    ModifySectionNameCmd cmd = new ModifySectionNameCmd(mTreeList.TakeoffInstance, document,document.Title, mSavedLastEditorValue);
                    mTreeList.TakeoffInstance.TakeoffCore.OnCommandEvent(cmd);
                }
                else if (mNode != null && mNode.Tag is IComparisonResult)
                {
                    IComparisonResult comparison = mNode.Tag as IComparisonResult;
                    ModifyComparisonNameCmdContext context = new ModifyComparisonNameCmdContext(comparison, mSavedLastEditorValue);
                    // Comparison results are renamed through the command manager using the string
                    // key and a context holding the new name.
                    mTreeList.TakeoffInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand("MODIFYSHEETCOMPARENAME", context);
                }
            }
            

            // The empty sort bracket re-sorts the list so a renamed node moves to the place of its
            // new title; editing then stays off until something enables it again.
            list.BeginSort();
            list.EndSort();
            list.OptionsBehavior.Editable = false;
        }

        private void mTreeList_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            if (list != null)
            {
                ValidateEditor(list, e);
                // Stored so HiddenEditor, which runs afterwards, knows whether to commit.
                mValid = e.Valid;
            }
        }

        private void mTreeList_EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                mValid = false;
        }
        private void mTreeList_ShownEditor(object sender, EventArgs e)
        {

            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            if (list != null)
            {
                mTreeList = list;

                // Only text editors are tracked; other editor kinds get none of the hooks below.
                TextEdit txtEdit = mTreeList.ActiveEditor as TextEdit;
                if (txtEdit != null)
                {
                    mNode = mTreeList.FocusedNode as ContentBrowserTreeListNode;
                    
                    mValid = true;

                    if (mNode != null)
                    {
                        // Both values start equal, so closing the editor without typing commits
                        // nothing.
                        mSavedOriginalValue = txtEdit.Text;
                        mSavedLastEditorValue = txtEdit.Text;
                    }
                    
                    // While the name is typed its letters are no hotkeys of the program, until
                    // the editor hides.
                    mTreeList.TakeoffInstance.BlockGlobalKeyboardEvents = true;
                    // These hooks live for one editing session and are removed in
                    // ActiveEditor_VisibleChanged when the editor hides.
                    mTreeList.InvalidValueException += treeList_InvalidValueException;
                    txtEdit.EditValueChanging += mEditor_ChangingValue;
                    txtEdit.VisibleChanged += ActiveEditor_VisibleChanged;
                }
            }
        }
        void ActiveEditor_VisibleChanged(object sender, EventArgs e)
        {
            TextEdit editor = sender as TextEdit;
            // Acts only when the editor becomes hidden, undoing everything ShownEditor attached to
            // this editor.
            if (editor != null && !editor.Visible)
            {
                mTreeList.TakeoffInstance.BlockGlobalKeyboardEvents = false;
                mTreeList.InvalidValueException -= treeList_InvalidValueException;
                editor.EditValueChanging -= mEditor_ChangingValue;
                editor.VisibleChanged -= ActiveEditor_VisibleChanged;
            }
        }
        void mEditor_ChangingValue(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            TextEdit editor = sender as TextEdit;
            if (editor != null)
            {
                // A non-string new value becomes null here.
                mSavedLastEditorValue = e.NewValue as string;
            }
        }
        private void treeList_MouseDown(object sender, MouseEventArgs e)
        {
            ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
            if (treeList != null)
            {
                // Clicking anywhere in the list closes the active editor, which runs validation
                // and then the HiddenEditor commit.
                treeList.CloseEditor();
            }
        }

        void treeList_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // Ignore suppresses the tree's own error handling; this handler shows its own message
            // and writes the original title back into the node.
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.Ignore;
            MessageBox.Show(null, e.ErrorText, Resources.STR_PROPERTY_INVALIDNAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            //restore the title to the original one
            mNode.SetValue(ContentBrowserColumns.TitleFieldName, mSavedOriginalValue);
        }

        private void ValidateEditor(ContentBrowserTreeList list, BaseContainerValidateEditorEventArgs e)
        {
            ContentBrowserTreeListNode treenode = list.FocusedNode as ContentBrowserTreeListNode;

            // An edit in a column that does not allow editing is rejected before the title check.
            if (!list.FocusedColumn.OptionsColumn.AllowEdit)
            {
                e.ErrorText = Resources.STR_HCBINVALIDCOLUMN;
                e.Valid = false;
                return;
            }

            // Converting to string lets the cast below yield text for any value type.
            e.Value = e.Value.ToString();

            // validate title
            string errText = string.Empty;
            // The list's title rule decides validity and supplies the error text shown by the
            // invalid-value handler.
            e.Valid = list.ValidateTitle(treenode, e.Value as string, out errText);
            if (e.Valid)
                return;
            e.ErrorText = errText;
        }

        #region IFunctor<TreeList> Members

        public void ApplyTo(TreeList treeList)
        {
            if (treeList != null)
            {
                this.mCausesValidation = treeList.CausesValidation;
                treeList.HiddenEditor += mTreeList_HiddenEditor;
                treeList.ValidatingEditor += mTreeList_ValidatingEditor;
                treeList.EditorKeyDown += mTreeList_EditorKeyDown;
                treeList.ShownEditor += mTreeList_ShownEditor;
                treeList.MouseDown += treeList_MouseDown;
                // The saved value is taken first so ReleaseFrom can put it back.
                treeList.CausesValidation = false;
                
            }
        }

        public void ReleaseFrom(TreeList treeList)
        {
            if (treeList != null)
            {
                treeList.HiddenEditor -= mTreeList_HiddenEditor;
                treeList.ValidatingEditor -= mTreeList_ValidatingEditor;
                treeList.EditorKeyDown -= mTreeList_EditorKeyDown;
                treeList.ShownEditor -= mTreeList_ShownEditor;
                treeList.MouseDown -= treeList_MouseDown;
                // Also removed here in case the list is released while an editor is still open.
                treeList.InvalidValueException -= treeList_InvalidValueException;
                treeList.CausesValidation = mCausesValidation;
            }
        }

        #endregion
    }
}
