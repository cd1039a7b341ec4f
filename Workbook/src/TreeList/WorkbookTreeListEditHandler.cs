/*
 * Adds slow-click and typing-triggered in-place editing, clipboard helpers and cell-change
 * notifications to a WorkbookTreeList whose editing is normally switched off. Mouse and key
 * handlers on the tree decide when to open the editor, and all of them open it through
 * ForceShowEditor, which briefly sets Editable to true. A one-shot timer set to the double-click
 * time delays opening after a second click on the same focused cell, so a real double click, a
 * drag or a focus change can cancel it first. The value captured when the editor starts showing is
 * passed as the old value to the changing and changed events raised by the tree.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Workbook.Properties;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class WorkbookTreeListEditHandler
    {
        /// <summary>
        /// The tree whose events this handler subscribes to in InitEvent; set once in the
        /// constructor.
        /// </summary>
        private WorkbookTreeList mTreeList;
        /// <summary>
        /// One-shot delay for slow-click editing: armed in LeftMouseDown, turned off by drags,
        /// double clicks, right clicks, focus changes and locked-column alerts, and turned off
        /// after its single tick.
        /// </summary>
        private Timer mShowEditorTimer;
        /// <summary>
        /// Node and column of the previous mouse down outside the column header area; LeftMouseDown
        /// compares against them before mTreeList_MouseDown overwrites them.
        /// </summary>
        private TreeListNode mLastClickedNode;
        private TreeListColumn mLastClickedColumn;
        /// <summary>
        /// Cell value captured in mTreeList_ShowingEditor, with null stored as an empty string, and
        /// cleared back to "" after the editor hides.
        /// </summary>
        private object mOldFocusCellValue = string.Empty;
        public WorkbookTreeListEditHandler(WorkbookTreeList treeList)
        {
            mTreeList = treeList;
            // The timer must exist before InitEvent hooks handlers that enable or disable it.
            CustomInit();
            InitEvent();
        }

        public bool CanCopy
        {
            get
            {
                // Copying is possible only when the active editor is a TextEdit and part of its
                // text is selected; any other editor type returns false.
                TextEdit textEdit = mTreeList.ActiveEditor as TextEdit;
                if (textEdit != null && textEdit.SelectionLength != 0)
                {
                    return true;
                }
                return false;
            }
        }

        public void PasteToEditor(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Replaces the editor's selection with the text and puts the caret after it. For
            // example, with value "abcdef", SelectionStart 2, SelectionLength 3 and text "XY", the
            // value becomes "abXYf" and the caret moves to 4.
            TextEdit textEdit = mTreeList.ActiveEditor as TextEdit;
            if (textEdit != null)
            {
                int pos = textEdit.SelectionStart;

                string strTemp = Convert.ToString(textEdit.EditValue);
                // With an empty current value the pasted text becomes the whole value, and the
                // caret lands at text.Length.
                if (string.IsNullOrEmpty(strTemp))
                {
                    strTemp = text;
                }
                else
                {
                    strTemp = strTemp.Remove(pos, textEdit.SelectionLength);
                    strTemp = strTemp.Insert(pos, text);
                }
                textEdit.EditValue = strTemp;
                textEdit.SelectionStart = pos + text.Length;
                textEdit.SelectionLength = 0;
            }
        }

        public void CopyFromEditor()
        {
            TextEdit textEdit = mTreeList.ActiveEditor as TextEdit;
            // Copying happens only when text is selected, so an empty selection leaves the
            // clipboard unchanged.
            if (textEdit != null && textEdit.SelectionLength != 0)
            {
                textEdit.Copy();
            }
        }

        private void InitEvent()
        {
            mTreeList.MouseDown += new MouseEventHandler(mTreeList_MouseDown);
            mTreeList.MouseMove += new MouseEventHandler(mTreeList_MouseMove);
            mTreeList.MouseDoubleClick += new MouseEventHandler(mTreeList_MouseDoubleClick);

            mTreeList.KeyDown += new KeyEventHandler(mTreeList_KeyDown);
            mTreeList.KeyPress += new KeyPressEventHandler(mTreeList_KeyPress);

            mTreeList.ShownEditor += new EventHandler(mTreeList_ShownEditor);
            mTreeList.ShowingEditor += new CancelEventHandler(mTreeList_ShowingEditor);
            mTreeList.HiddenEditor += new EventHandler(mTreeList_HiddenEditor);

            mTreeList.FocusedColumnChanged += new FocusedColumnChangedEventHandler(mTreeList_FocusedColumnChanged);
            mTreeList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(mTreeList_FocusedNodeChanged);
            mTreeList.EditorKeyDown += new KeyEventHandler(mTreeList_EditorKeyDown);
        }

        private void mTreeList_MouseMove(object sender, MouseEventArgs e)
        {
            // A move with any button held counts as a drag, which cancels a pending slow-click
            // edit.
            if (e.Button != MouseButtons.None)
            {
                mShowEditorTimer.Enabled = false;
            }
        }

        private void mTreeList_EditorKeyDown(object sender, KeyEventArgs e)
        {
            // Return, Shift+Tab and plain Tab end editing. Ctrl+Tab and Alt+Tab leave the editor
            // open.
            if (e.KeyCode == Keys.Return)
            {
                mTreeList.CloseEditor();
                return;
            }
            if (e.KeyCode == Keys.Tab)
            {
                if (e.Shift)
                {//shift + tab
                    mTreeList.CloseEditor();
                    return;
                }
                if (!e.Control && !e.Alt)
                {
                    mTreeList.CloseEditor();
                }
            }
        }

        private void CustomInit()
        {
            mShowEditorTimer = new Timer();
            // Waiting one system double-click interval gives mTreeList_MouseDoubleClick the chance
            // to disable the timer before it ticks.
            mShowEditorTimer.Interval = SystemInformation.DoubleClickTime;
            mShowEditorTimer.Tick += new EventHandler(mShowEditorTimer_Tick);
        }


        private void ForceShowEditor()
        {
            // ShowAlert only warns about a locked column; the editor is still shown afterwards.
            ShowAlert();
            // Editable is turned on only while ShowEditor runs, so the grid does not open editors
            // by its own rules. Every editor in this class opens through this method.
            mTreeList.OptionsBehavior.Editable = true;
            mTreeList.ShowEditor();
            mTreeList.OptionsBehavior.Editable = false;
        }

        private void LeftMouseDown(TreeListHitInfo hitInfo)
        {
            WorkbookTreeListNode node = hitInfo.Node as WorkbookTreeListNode;
            if (node != null && hitInfo.HitInfoType == HitInfoType.Cell)
            {
                WorkbookTreeListColumn column = hitInfo.Column as WorkbookTreeListColumn;
                // Only a plain click on a cell already in the selection counts. Clicks with Shift
                // or Control held extend the selection instead.
                if (column != null && Control.ModifierKeys != Keys.Shift && Control.ModifierKeys != Keys.Control 
                    && mTreeList.CellSelection.Contains(column, node))//focused
                {
                    // The click is a second click only if the same cell was clicked last;
                    // mLastClickedNode and mLastClickedColumn are updated later in
                    // mTreeList_MouseDown.
                    if (column == mLastClickedColumn && node == mLastClickedNode)
                    {
                        mShowEditorTimer.Enabled = true;
                    }
                }
                //set the other selected cell state painted
                if (node.ParentNode != null)
                {
                    mTreeList.InvalidateNode(node.ParentNode);
                }
            }
        }

        private void ShowAlert()
        {
            // Without a focused WorkbookTreeListColumn there is nothing to check.
            WorkbookTreeListColumn wtlc = mTreeList.FocusedColumn as WorkbookTreeListColumn;
            if (wtlc == null)
            {
                return;
            }
            if (wtlc.Locked)
            {
                // Stopping the timer here keeps a pending slow-click edit from firing while the
                // message box is open.
                mShowEditorTimer.Enabled = false;
                ErrMsgReporter.ShowExcliamMsgBox(Resources.STR_LOCKED_ALERT);
            }

        }

        private void mTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            mShowEditorTimer.Enabled = false;
        }

        private void mTreeList_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            mShowEditorTimer.Enabled = false;
        }

        private void mShowEditorTimer_Tick(object sender, EventArgs e)
        {
            ForceShowEditor();
            mShowEditorTimer.Enabled = false;
        }

        private void mTreeList_HiddenEditor(object sender, EventArgs e)
        {
            WorkbookTreeListNode node = mTreeList.FocusedNode as WorkbookTreeListNode;
            WorkbookTreeListColumn column = mTreeList.FocusedColumn as WorkbookTreeListColumn;
            if (node == null || column == null)
            {
                return;
            }
            
            // Reads the committed value from the node after the editor closes; null is passed on
            // as "".
            object newValue = node[column.AbsoluteIndex];
            if (newValue == null)
            {
                newValue = "";
            }         
            CellValueChangedEventArgs cvce = new CellValueChangedEventArgs(column, node, newValue, mOldFocusCellValue);
            mTreeList.RaiseWorkbookCellValueChanged(cvce);
            // A handler that sets Cancel rolls the cell back to the value captured when editing
            // began.
            if (cvce.Cancel)
            {
                node.UpdateCellData(column, mOldFocusCellValue);
            }
            // Clearing the value means a later edit without a ShowingEditor capture reports "" as
            // the old value.
            mOldFocusCellValue = "";
        }

        private void mTreeList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            WorkbookTreeListNode node = mTreeList.FocusedNode as WorkbookTreeListNode;
            WorkbookTreeListColumn column = mTreeList.FocusedColumn as WorkbookTreeListColumn;
            if (node == null || column == null)
            {
                return;
            }
            // Records the value before the edit so that the changing and changed events can report
            // it.
            mOldFocusCellValue = node[column.AbsoluteIndex];
            if (mOldFocusCellValue == null)
            {
                mOldFocusCellValue = string.Empty;
            }
        }

        private void mTreeList_ShownEditor(object sender, EventArgs e)
        {
            if (mTreeList.ActiveEditor != null)
            {
                // Removing each handler before adding it keeps a reused editor instance from being
                // subscribed twice when it is shown again.
                mTreeList.ActiveEditor.EditValueChanged -= new EventHandler(ActiveEditor_EditValueChanged);
                mTreeList.ActiveEditor.EditValueChanged += new EventHandler(ActiveEditor_EditValueChanged);
                ComboBoxEdit comboBoxEdit = mTreeList.ActiveEditor as ComboBoxEdit;
                if (comboBoxEdit != null)
                {                    
                    comboBoxEdit.CloseUp -= new CloseUpEventHandler(ComboBoxEdit_CloseUp);
                    comboBoxEdit.KeyDown -= new KeyEventHandler(comboBoxEdit_KeyDown);
                    comboBoxEdit.CloseUp += new CloseUpEventHandler(ComboBoxEdit_CloseUp);
                    comboBoxEdit.KeyDown += new KeyEventHandler(comboBoxEdit_KeyDown);                   
                    // A combo editor opens its drop-down right away, so one action both starts
                    // editing and shows the choices.
                    comboBoxEdit.ShowPopup();
                }                
              
            }          
        }

        private void comboBoxEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape dismisses the drop-down without accepting a value and closes the editor.
            if (e.KeyData == Keys.Escape)
            {
                ComboBoxEdit cbeEditor = sender as ComboBoxEdit;
                if (cbeEditor != null)
                {
                    cbeEditor.CancelPopup();
                }
                mTreeList.CloseEditor();
            }
        }

        private void ComboBoxEdit_CloseUp(object sender, CloseUpEventArgs e)
        {
            // A drop-down closed without accepting leaves the cell unchanged. An accepted choice
            // is written to the node at once, before the editor hides.
            if (!e.AcceptValue)
            {
                return;
            }
            WorkbookTreeListNode node = mTreeList.FocusedNode as WorkbookTreeListNode;
            WorkbookTreeListColumn column = mTreeList.FocusedColumn as WorkbookTreeListColumn;
            if (node == null || column == null)
            {
                return;
            }
            node.UpdateCellData(column, e.Value);
        }

        private void ActiveEditor_EditValueChanged(object sender, EventArgs e)
        {
            WorkbookTreeListNode node = mTreeList.FocusedNode as WorkbookTreeListNode;
            WorkbookTreeListColumn column = mTreeList.FocusedColumn as WorkbookTreeListColumn;
            if (node == null || column == null || mTreeList.ActiveEditor == null)
            {
                return;
            }
            // Raised on every change of the editor value, with the value captured in
            // mTreeList_ShowingEditor as the old value. The final value is reported separately in
            // mTreeList_HiddenEditor.
            CellValueChangedEventArgs cvce = new CellValueChangedEventArgs(
                   column, node, mTreeList.ActiveEditor.EditValue, mOldFocusCellValue);
            mTreeList.RaiseWorkbookCellValueChanging(cvce);    
        }

        private void mTreeList_KeyDown(object sender, KeyEventArgs e)
        {
            WorkbookTreeListColumn column = mTreeList.FocusedColumn as WorkbookTreeListColumn;
            if (column == null)
            {
                return;
            }
            // The column decides which keys begin text entry. Those keys open the editor and are
            // marked handled so that the tree does not also act on them.
            if (column.IsNeededTextKey(e.KeyData))
            {
                ForceShowEditor();
                e.Handled = true;
                // Delete is passed to the new editor as a Backspace key press.
                if (e.KeyData == Keys.Delete)
                {
                    if (mTreeList.ActiveEditor != null)
                    {
                        mTreeList.ActiveEditor.SendKey(new KeyPressEventArgs(Convert.ToChar(Keys.Back)));
                    }
                }

            }          
        }

        private void mTreeList_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Tab))
            {//在公制、英制单位转换时，会触发KeyPress事件，故需要将其屏蔽。
                return;
            }
            if (mTreeList.ActiveEditor == null)
            {
                WorkbookTreeListColumn column = mTreeList.FocusedColumn as WorkbookTreeListColumn;
                if (column == null)
                {
                    return;
                }
                // Typing starts editing only in string columns, and Enter does not start it.
                if (column.EditType == TypeCode.String && e.KeyChar != '\r')
                {// KeyChar is Enter           
                    ForceShowEditor();
                }
            }
           
           
            // Forwards the typed key to an editor that is already open or was just opened above,
            // so the first keystroke is not lost.
            if (mTreeList.ActiveEditor != null)
            {
                KeyPressEventArgs keyEvent = new KeyPressEventArgs(e.KeyChar);
                if (e.KeyChar == ' ' || e.KeyChar == '.')
                {
                    e.KeyChar = Convert.ToChar(Keys.Back);
                }               
                mTreeList.ActiveEditor.SendKey(keyEvent);
            }
        }

        private void mTreeList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A real double click cancels the pending slow-click edit armed by its first click.
            mShowEditorTimer.Enabled = false;
        }

        private void mTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            TreeListHitInfo hitInfo = mTreeList.CalcHitInfo(e.Location);
            if (hitInfo == null)
            {
                return;
            }
            if (hitInfo.HitInfoType == HitInfoType.Empty ||
               hitInfo.HitInfoType != HitInfoType.Column ||
               hitInfo.HitInfoType != HitInfoType.ColumnEdge ||
               hitInfo.HitInfoType != HitInfoType.BehindColumn)
            {
                mTreeList.CloseEditor();//mouse down always close editor
            }
            // The middle button follows the same slow-click path as the left button.
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle)
            {
                LeftMouseDown(hitInfo);                
            }
            else if (e.Button == MouseButtons.Right)
            {
                mShowEditorTimer.Enabled = false;
            }
            // Clicks on the column header area keep the last clicked cell, so header clicks
            // between two cell clicks do not reset the slow-click check.
            if (hitInfo.HitInfoType != HitInfoType.Column &&
                hitInfo.HitInfoType != HitInfoType.ColumnEdge &&
                hitInfo.HitInfoType != HitInfoType.BehindColumn)
            {
                mLastClickedNode = hitInfo.Node;
                mLastClickedColumn = hitInfo.Column;
            }            
        }
    }
}
