using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Workbook.Properties;
using Autodesk.Takeoff.Workbook.TreeList;

namespace Autodesk.Takeoff.Workbook.Header
{
    [ToolboxItem(false)]
    public partial class WorkbookHeaderControl : UserControl
    {
        /// <summary>
        /// Gets if the delete button of formula editor is focused.
        /// </summary>
        public bool DeleteButtonFocused
        {
            get { return mDeleteButton.Focused; }
        }

        /// <summary>
        /// Gets if the apply button of formula editor is focused.
        /// </summary>
        public bool EnterButtonFocused
        {
            get { return mEnterButton.Focused; }
        }

        /// <summary>
        /// Gets if the formula field is focused.
        /// </summary>
        public bool FormulaFieldFocused
        {
            get { return mFormulaTextBox.Focused; }
        }

        /// <summary>
        /// Occurs when the state of the navigation is changed.
        /// </summary>
        public event EventHandler<NavigationStateChangedEventArgs> NavigationStateChanged;

        /// <summary>
        /// Occurs when the state of the navigation is changing.
        /// </summary>
        public event EventHandler<NavigationStateChangedEventArgs> BeforeNavigationState;

        /// <summary>
        /// Occurs after the formula in the current cell has changed.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> FormulaChanged;

        /// <summary>
        /// Occurs before the formula in the current cell is changing.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> FormulaChanging;

        /// <summary>
        /// Occurs before the formula in the current cell has changed.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> BeforeChangeFormula;

        /// <summary>
        /// Occurs after the field name in the current cell has changed.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> SelectionFieldChanged;

        /// <summary>
        /// Occurs before the field name in the current cell is changing.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> SelectionFieldChanging;

        /// <summary>
        /// Occurs before the field name in the current cell has changed.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> BeforeChangeSelectionField;

        /// <summary>
        /// Occurs when the formula editor is shown.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> ShowFormulaEditor;

        /// <summary>
        /// Occurs before the context menu of TakeoffToolStrip is shown.
        /// </summary>
        public event EventHandler<BeforeShowContextMenuEventArgs> BeforeShowContextMenu;

        /// <summary>
        /// Both editors are created here rather than in the designer, and CustomInitialize wires
        /// their events.
        /// </summary>
        private WorkbookTextEdit mFormulaTextBox = new WorkbookTextEdit();
        private WorkbookTextEdit mSelectionTextBox = new WorkbookTextEdit();
        private string mOldSelectionField = string.Empty;
        private string mOldFormula = string.Empty;
        /// <summary>
        /// These flags are re-entrancy guards. They are set while the control itself writes a box
        /// or raises an event, so the TextChanged handlers do not report that write as an edit.
        /// </summary>
        private bool mIsSelectionUpdating = false;
        private bool mIsFormulaUpdating = false;
        /// <summary>
        /// These flags are true when a user edit has started but no Changed event has been raised
        /// for it yet.
        /// </summary>
        private bool mFormulaChanged = false;
        private bool mSelectionChanged = false;
        private WorkbookTreeListNode mNode;
        private WorkbookTreeListColumn mColumn;
        /// <summary>
        /// This is true only inside RaiseShowFormulaEditor, while it focuses the box and selects
        /// the text.
        /// </summary>
        private bool mShowingFormulaEditor = false;

        public WorkbookHeaderControl()
        {
            InitializeComponent();
            CustomInitialize();
        }

        /// <summary>
        /// Sets the sheet name of the workbook.
        /// </summary>
        /// <param name="sheetName">The sheet name.</param>
        public void SetSheetName(string sheetName)
        {
            // Null is stored as an empty string.
            if (string.IsNullOrEmpty(sheetName))
            {
                sheetName = string.Empty;
            }
            this.sheetNameLabel.Text = sheetName;
        }

        /// <summary>
        /// Sets the current cell information in the workbook.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="node">The node.</param>
        /// <param name="name">Name of the field.</param>
        /// <param name="value">The formula.</param>
        /// <param name="reset">Resets the old formula to the new one if true; keeps the previous old formula otherwise.</param>
        public void SetCellInfo(WorkbookTreeListColumn column, WorkbookTreeListNode node,
            string name, string value, bool reset)
        {
            // The baseline is captured before the other overload overwrites it. When reset is
            // false it is put back, so Escape still reverts to the formula that was there before
            // this refresh.
            string oldValue = mOldFormula;
            SetCellInfo(column, node, name, value);
            if (!reset)
            {
                this.mOldFormula = oldValue;
            }
        }

        /// <summary>
        /// Sets the current cell information in the workbook.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="node">The node.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="formula">The formula.</param>
        public void SetCellInfo(WorkbookTreeListColumn column, WorkbookTreeListNode node,
            string fieldName, string formula)
        {
            TypeCode type = TypeCode.String;
            if (column != null)
            {
                // With no column the formula is loaded as a string, and the box keeps its previous
                // TypeCode.
                type = column.EditType;
                this.mFormulaTextBox.TypeCode = type;
            }
            SetSelectionField(fieldName);
            SetFormula(formula, type);
            // The pending-change events raised by SetSelectionField and SetFormula are built from
            // mColumn and mNode before they are replaced below. They therefore still describe the
            // previous cell, so this order must stay as it is.
            this.mColumn = column;
            this.mNode = node;
            // The boxes accept input only when both a column and a node are known.
            if (this.mColumn == null || this.mNode == null)
            {
                this.mSelectionTextBox.Enabled = false;
                this.mFormulaTextBox.Enabled = false;
            }
            else
            {
                this.mSelectionTextBox.Enabled = true;
                this.mFormulaTextBox.Enabled = true;
                if (this.mFormulaTextBox.Properties != null && this.mColumn.ColumnEdit!=null)
                {
                    // The formula box takes over the column editor's settings. Its display format
                    // is then replaced with the edit format, so the text does not change between
                    // showing and editing.
                    this.mFormulaTextBox.Properties.Assign(this.mColumn.ColumnEdit);
                    this.mFormulaTextBox.Properties.DisplayFormat.Assign(this.mFormulaTextBox.Properties.EditFormat);
                    WorkbookRepositoryItemNumericEdit item = this.mColumn.ColumnEdit as WorkbookRepositoryItemNumericEdit;
                    if (item != null)
                    {
                        // Sign handling follows the numeric column editor. Other editor types
                        // leave AllowSign as it was.
                        this.mFormulaTextBox.AllowSign = item.AllowSign;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the name of the selection field.
        /// </summary>
        /// <param name="fieldName">Name of the selection field.</param>
        public void SetSelectionField(string fieldName)
        {
            if (this.mIsSelectionUpdating)
            {
                return;
            }

            // A selection edit that has not been reported yet is raised before the new field name
            // replaces it.
            if (this.mSelectionChanged)
            {
                RaiseSelectionChangedEvent();
            }

            this.mIsSelectionUpdating = true;

            // Null is stored as an empty string, so it also becomes the Escape baseline.
            if (string.IsNullOrEmpty(fieldName))
            {
                fieldName = string.Empty;
            }
            mSelectionTextBox.EditValue = fieldName;
            mOldSelectionField = fieldName;
            this.mSelectionChanged = false;

            this.mIsSelectionUpdating = false;
        }

        /// <summary>
        /// Gets the name of the selection field.
        /// </summary>
        /// <returns>The name of the selection field.</returns>
        public string GetSelectionField()
        {
            return this.mSelectionTextBox.Text;
        }

        /// <summary>
        /// Sets the formula.
        /// </summary>
        /// <param name="formula">The formula.</param>
        /// <param name="type">The data type of the formula.</param>
        private void SetFormula(string formula, TypeCode type)
        {
            if (this.mIsFormulaUpdating)
            {
                return;
            }

            // An edit still pending in the box is committed through FormulaChanged before the new
            // cell's value overwrites it. This is skipped while the cancel or apply button has
            // focus, because the Click handlers of those buttons raise the event themselves.
            if (this.mFormulaChanged && !DeleteButtonFocused && !EnterButtonFocused)
            {
                RaiseFormulaChangedEvent(false);
            }
            // The guard stays set while EditValue is written. The TextChanged handler then reaches
            // RaiseFormulaChangingEvent, which returns at once, so a programmatic load is never
            // reported as a user edit.
            this.mIsFormulaUpdating = true;
            
            if (string.IsNullOrEmpty(formula))
            {
                
                mFormulaTextBox.EditValue = string.Empty;
            }
            else
            {
                try
                {
                    // The value is converted to the column's type so that the editor's numeric
                    // formatting applies. Text that cannot be converted, such as an expression in
                    // a numeric column, is shown as typed. Only format and cast failures fall back
                    // this way; any other exception from ChangeType, such as OverflowException,
                    // propagates to the caller.
                    object value = Convert.ChangeType(formula, type);
                    mFormulaTextBox.EditValue = value;
                }
                catch (FormatException)
                {
                    mFormulaTextBox.EditValue = formula;
                }
                catch (InvalidCastException)
                {
                    mFormulaTextBox.EditValue = formula;
                }
            }
            // The baseline for Escape and cancel is the raw string passed in, not the converted
            // value; a commit in RaiseFormulaChangedEvent moves it too.
            this.mOldFormula = formula;
            this.mFormulaChanged = false;

            this.mIsFormulaUpdating = false;
        }

        /// <summary>
        /// Gets the formula.
        /// </summary>
        /// <returns>The formula.</returns>
        public string GetFormula()
        {
            // A null EditValue gives an empty string, and a typed value is formatted with the
            // current culture.
            return Convert.ToString(mFormulaTextBox.EditValue);
        }

        /// <summary>
        /// Pastes the text to the formula editor.
        /// </summary>
        public void PasteToFormulaEditor(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                int selectionStart = mFormulaTextBox.SelectionStart;
                string formula = Convert.ToString(mFormulaTextBox.EditValue);
                // An empty box takes the text as it is. Otherwise the text replaces the current
                // selection. For example, "A+B" with start 2, length 1 and text "C" gives "A+C"
                // with the caret at 3.
                if (string.IsNullOrEmpty(formula))
                {
                    formula = text;
                }
                else
                {
                    formula = formula.Remove(selectionStart, mFormulaTextBox.SelectionLength);
                    formula = formula.Insert(selectionStart, text);
                }
                // This write is not guarded, so it raises FormulaChanging and marks the formula as
                // pending like typed input.
                mFormulaTextBox.EditValue = formula;
                mFormulaTextBox.SelectionStart = selectionStart + text.Length;
                mFormulaTextBox.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Enables the navigation bar.
        /// </summary>
        /// <param name="bPrevious">if set to <c>true</c> [b previous].</param>
        /// <param name="bNext">if set to <c>true</c> [b next].</param>
        public void EnableNavigationBar(bool bPrevious, bool bNext)
        {
            preNavigationBtn.Enabled = bPrevious;
            nextNavigationBtn.Enabled = bNext;
        }

        /// <summary>
        /// Sets the state of the selection field.
        /// </summary>
        /// <param name="isReadonly">if set to <c>true</c> [is readonly].</param>
        public void SetSelectionFieldState(bool isReadonly)
        {
        }

        /// <summary>
        /// Sets the state of the formula field.
        /// </summary>
        /// <param name="isReadonly">if set to <c>true</c> [is readonly].</param>
        public void SetFormulaFieldState(bool isReadonly)
        {
            mFormulaTextBox.AllowEdit = !isReadonly;
        }

        /// <summary>
        /// Enables the formula editor button.
        /// </summary>
        public void EnableFormulaEditorButton()
        {
            // The image is swapped together with Enabled so the button looks disabled; the two
            // calls must stay paired.
            mFormulaButton.Enabled = true;
            mFormulaButton.Image = Resources.IMG_WB_InsertFunction;
        }

        /// <summary>
        /// Disables the formula editor button.
        /// </summary>
        public void DisableFormulaEditorButton()
        {
            mFormulaButton.Enabled = false;
            mFormulaButton.Image = Resources.IMG_WB_InsertFunction_Disable;
        }

        /// <summary>
        /// Sets the visibility of the cancel and apply buttons.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public void ShowCancelApplyButton(bool show)
        {
            mDeleteButton.Visible = show;
            mEnterButton.Visible = show;
        }

        /// <summary>
        /// Applies the change of the formula.
        /// </summary>
        public void ApplyFormula()
        {
            RaiseFormulaChangedEvent(false);
        }

        /// <summary>
        /// Raises the <see cref="E:NavigationStateChanged"/> event.
        /// </summary>
        /// <param name="args">The <see cref="Autodesk.Takeoff.Workbook.Header.NavigationStateChangedEventArgs"/> instance containing the event data.</param>
        private void OnNavigationStateChanged(NavigationStateChangedEventArgs args)
        {
            if (NavigationStateChanged != null)
            {
                NavigationStateChanged(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:FormulaChanged"/> event.
        /// </summary>
        /// <param name="args">
        /// An <see cref="Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs"/> contains information about the formula in 
        /// the active cell before and after the formula changes. 
        /// </param>
        private void OnFormulaChanged(CellValueChangedEventArgs args)
        {
            if (FormulaChanged != null)
            {
                FormulaChanged(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:SelectionFieldChanged"/> event.
        /// </summary>
        /// <param name="args">
        /// An <see cref="Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs"/> that contains reference information about
        /// the cell value before and after the value changes.
        /// </param>
        private void OnSelectionFieldChanged(CellValueChangedEventArgs args)
        {
            if (SelectionFieldChanged != null)
            {
                SelectionFieldChanged(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:FormulaChanging"/> event.
        /// </summary>
        /// <param name="args">
        /// An <see cref="Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs"/> that contains information about the formula in
        /// the active cell before and after the formula changes.
        /// </param>
        private void OnFormulaChanging(CellValueChangedEventArgs args)
        {
            if (FormulaChanging != null)
            {
                FormulaChanging(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:SelectionFieldChanging"/> event.
        /// </summary>
        /// <param name="args">
        /// An <see cref="Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs"/> that cantains information about the Selection field in
        /// the active cell before and after the Selection field changes. 
        /// </param>
        private void OnSelectionFieldChanging(CellValueChangedEventArgs args)
        {
            if (SelectionFieldChanging != null)
            {
                SelectionFieldChanging(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ShowFormulaEditor"/> event.
        /// </summary>
        /// <param name="args">
        /// An <see cref="Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs"/> that contains information about the formula in
        /// the active cell.
        /// </param>
        private void OnShowFormulaEditor(CellValueChangedEventArgs args)
        {
            if (ShowFormulaEditor != null)
            {
                ShowFormulaEditor(this, args);
            }
        }

        /// <summary>
        /// Called when [before navigation state].
        /// </summary>
        /// <param name="args">The <see cref="Autodesk.Takeoff.Workbook.Header.NavigationStateChangedEventArgs"/> instance containing the event data.</param>
        private void OnBeforeNavigationState(NavigationStateChangedEventArgs args)
        {
            if (BeforeNavigationState != null)
            {
                BeforeNavigationState(this, args);
            }
        }

        /// <summary>
        /// Called when [before change formula].
        /// </summary>
        /// <param name="args">The <see cref="Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs"/> instance containing the event data.</param>
        private void OnBeforeChangeFormula(CellValueChangedEventArgs args)
        {
            if (BeforeChangeFormula != null)
            {
                BeforeChangeFormula(this, args);
            }
        }

        /// <summary>
        /// Called when [before change selection field].
        /// </summary>
        /// <param name="args">The <see cref="Autodesk.Takeoff.Workbook.TreeList.CellValueChangedEventArgs"/> instance containing the event data.</param>
        private void OnBeforeChangeSelectionField(CellValueChangedEventArgs args)
        {
            if (BeforeChangeSelectionField != null)
            {
                BeforeChangeSelectionField(this, args);
            }
        }

        /// <summary>
        /// Handles the MouseClick event of the preNavigationBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void preNavigationBtn_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // The clicked direction is disabled and the other enabled before any handler runs. The
            // same args instance is passed to both events.
            EnableNavigationBar(false, true);
            NavigationStateChangedEventArgs args = new NavigationStateChangedEventArgs(NavigationState.Prev);
            OnBeforeNavigationState(args);
            OnNavigationStateChanged(args);
        }

        /// <summary>
        /// Handles the MouseClick event of the nextNavigationBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void nextNavigationBtn_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // This mirrors the previous button. Next is disabled, Previous is enabled, and one
            // args instance goes to both events.
            EnableNavigationBar(true, false);
            NavigationStateChangedEventArgs args = new NavigationStateChangedEventArgs(NavigationState.Next);
            OnBeforeNavigationState(args);
            OnNavigationStateChanged(args);
        }

        /// <summary>
        /// Handles the TextChanged event of the selectionTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void selectionTextBox_TextChanged(object sender, EventArgs e)
        {
            RaiseSelectionChangingEvent();
        }

        /// <summary>
        /// Handles the TextChanged event of the formulaTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void formulaTextBox_TextChanged(object sender, EventArgs e)
        {
            // Changes raised while RaiseShowFormulaEditor is focusing the box are ignored here.
            if (this.mShowingFormulaEditor)
            {
                return;
            }
            RaiseFormulaChangingEvent();
        }

        /// <summary>
        /// Handles the OptionsClicked event of the mTakeoffToolStrip control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mTakeoffToolStrip_OptionsClicked(object sender, EventArgs e)
        {
            ContextMenuStrip cms = new ContextMenuStrip();
            BeforeShowContextMenuEventArgs args = new BeforeShowContextMenuEventArgs(cms,SourceControl.WorkbookMenu);
            RaiseBeforeShowContextMenu(args);
            if (args.ContextMenuStrip != null)
            {
                List<ToolStripItem> items = new List<ToolStripItem>();
                foreach (ToolStripItem item in args.ContextMenuStrip.Items)
                {
                    items.Add(item);
                }
                // The items are copied out first because a ToolStripItem can belong to only one
                // collection at a time. Moving the items while enumerating the source collection
                // would change it during the loop. If a handler sets the strip to null, the
                // existing Options are kept.
                args.ContextMenuStrip.Items.Clear();
                mTakeoffToolStrip.Options.Clear();
                mTakeoffToolStrip.Options.AddRange(items.ToArray());
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the formulaTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void formulaTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!mFormulaTextBox.Enabled)
            {
                return;
            }

            if (e.KeyData == Keys.Return)
            {
                RaiseFormulaChangedEvent(false);
            }
            else if (e.KeyData == Keys.Escape)
            {
                mFormulaTextBox.EditValue = this.mOldFormula;
                RaiseFormulaChangedEvent(true);
            }
            // Every key that reaches this handler is marked handled, not only Return and Escape.
            // Escape first restores the baseline and then raises the event with Cancel already
            // set, so the box ends on args.OldValue.
            e.Handled = true;
        }

        /// <summary>
        /// Handles the KeyPress event of the formulaTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void formulaTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (IsNeedAutoList(e.KeyChar))
            {
                ShowAutoList();
            }
        }

        private void formulaTextBox_Leave(object sender, EventArgs e)
        {
            if (!mFormulaTextBox.Enabled)
            {
                return;
            }

            // When focus has gone to the cancel or apply button, the commit is left to that
            // button's Click handler.
            if (!DeleteButtonFocused && !EnterButtonFocused)
            {
                RaiseFormulaChangedEvent(false);
            }
        }

        private void formulaTextBox_Enter(object sender, EventArgs e)
        {
            if (!mFormulaTextBox.Enabled)
            {
                return;
            }
            // Entering the box marks the formula as pending even before any typing. Leaving the
            // box or switching cells therefore always raises FormulaChanged once for this visit.
            this.mFormulaChanged = true;
            CellValueChangedEventArgs cell = new CellValueChangedEventArgs(this.mColumn, this.mNode, mFormulaTextBox.EditValue, this.mOldFormula);
            OnBeforeChangeFormula(cell);
        }

        private void selectionTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!mSelectionTextBox.Enabled)
            {
                return;
            }

            if (e.KeyData == Keys.Return)
            {
                RaiseSelectionChangedEvent();
            }
            else if (e.KeyData == Keys.Escape)
            {
                // Escape restores the field name saved by SetSelectionField before raising
                // SelectionFieldChanged.
                mSelectionTextBox.EditValue = this.mOldSelectionField;
                RaiseSelectionChangedEvent();
            }
            e.Handled = true;
        }

        private void selectionTextBox_Leave(object sender, EventArgs e)
        {
            if (!mSelectionTextBox.Enabled)
            {
                return;
            }

            RaiseSelectionChangedEvent();
        }

        private void selectionTextBox_Enter(object sender, EventArgs e)
        {
            if (!mSelectionTextBox.Enabled)
            {
                return;
            }
            // Handlers may supply or replace the selection box's context menu each time the box is
            // entered. Whatever they leave in the args, null included, is assigned back to the
            // box.
            BeforeShowContextMenuEventArgs args = new BeforeShowContextMenuEventArgs(mSelectionTextBox.ContextMenuStrip, SourceControl.SelectionField);
            RaiseBeforeShowContextMenu(args);
            this.mSelectionTextBox.ContextMenuStrip = args.ContextMenuStrip;
            // Entering marks the field as pending, so leaving it always raises
            // SelectionFieldChanged.
            this.mSelectionChanged = true;
            CellValueChangedEventArgs cell = new CellValueChangedEventArgs(this.mColumn, this.mNode, mSelectionTextBox.EditValue, this.mOldSelectionField);
            OnBeforeChangeSelectionField(cell);
        }

        /// <summary>
        /// Handles the Click event of the mDeleteButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mCancelButton_Click(object sender, EventArgs e)
        {
            RaiseFormulaChangedEvent(true);
        }

        /// <summary>
        /// Handles the Click event of the mEnterButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mApplyButton_Click(object sender, EventArgs e)
        {
            RaiseFormulaChangedEvent(false);
        }

        /// <summary>
        /// Handles the Click event of the mFormulaButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mFormulaButton_Click(object sender, EventArgs e)
        {
            RaiseShowFormulaEditor();
        }

        /// <summary>
        /// Handles the DoubleClick event of the mFormulaTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mFormulaTextBox_DoubleClick(object sender, EventArgs e)
        {
            // A double-click opens the editor only while the formula button is enabled.
            if (mFormulaButton.Enabled)
            {
                RaiseShowFormulaEditor();
            }
        }

        /// <summary>
        /// Shows the auto list.
        /// </summary>
        private void ShowAutoList()
        {
            BeforeShowContextMenuEventArgs args = new BeforeShowContextMenuEventArgs(mFormulaTextBox.ContextMenuStrip, SourceControl.Formula);
            RaiseBeforeShowContextMenu(args);
            if (args.ContextMenuStrip != null)
            {
                using (Graphics g = mFormulaTextBox.CreateGraphics())
                {
                    string formula = Convert.ToString(mFormulaTextBox.EditValue);
                    // The text is measured up to the end of the selection, so the list lines up
                    // horizontally with the caret. It drops 4 pixels short of the box's bottom
                    // edge.
                    string fomulaToCursor = formula.Substring(0, mFormulaTextBox.SelectionStart + mFormulaTextBox.SelectionLength);
                    SizeF size = g.MeasureString(fomulaToCursor, mFormulaTextBox.Font);
                    Point p = mFormulaTextBox.Location;
                    p.Offset((int)size.Width, mFormulaTextBox.Height - 4);
                    // The strip is attached only for the Show call and detached straight after, so
                    // a right-click on the box does not bring up the auto-list.
                    mFormulaTextBox.ContextMenuStrip = args.ContextMenuStrip;
                    mFormulaTextBox.ContextMenuStrip.Show(mFormulaTextBox, p);
                    mFormulaTextBox.ContextMenuStrip = null;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified key char needs auto list.
        /// </summary>
        /// <param name="keyChar">The key char.</param>
        /// <returns>
        ///   <c>true</c> if the specified key char needs auto list; otherwise, <c>false</c>.
        /// </returns>
        private bool IsNeedAutoList(char keyChar)
        {
            string prefix = FormulaCalculator.Instance.ObjectPropertiesPrefix;
            // KeyPress fires before the character is inserted. The list opens when the typed
            // character ends the prefix and the text before the caret already ends with the rest
            // of the prefix. Both tests ignore case. For example, with a prefix "ab.", typing '.'
            // right after "xab" opens it. TrimEnd removes every trailing copy of the character,
            // not just one.
            if (prefix != null && prefix.EndsWith(Convert.ToString(keyChar), true, System.Globalization.CultureInfo.CurrentCulture))
            {
                string str1 = mFormulaTextBox.Text.Substring(0, mFormulaTextBox.SelectionStart);
                if (str1 != null && str1.EndsWith(prefix.TrimEnd(keyChar), true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Raises the selection changed event.
        /// </summary>
        private void RaiseSelectionChangedEvent()
        {
            if (this.mIsSelectionUpdating)
            {
                return;
            }

            this.mSelectionChanged = false;

            this.mIsSelectionUpdating = true;

            CellValueChangedEventArgs cell = new CellValueChangedEventArgs(this.mColumn, this.mNode, mSelectionTextBox.EditValue, this.mOldSelectionField);
            OnSelectionFieldChanged(cell);
            // A handler may veto the new field name, and the box then goes back to the name saved
            // by SetSelectionField.
            if (cell.Cancel)
            {
                mSelectionTextBox.EditValue = this.mOldSelectionField;
            }

            this.mIsSelectionUpdating = false;
        }

        /// <summary>
        /// Raises the selection changing event.
        /// </summary>
        private void RaiseSelectionChangingEvent()
        {
            if (this.mIsSelectionUpdating)
            {
                return;
            }

            // This marks a selection change as pending, so the next SetSelectionField, Return or
            // Leave reports it. The guard keeps handlers that write the box from re-entering.
            this.mSelectionChanged = true;

            this.mIsSelectionUpdating = true;

            CellValueChangedEventArgs cell = new CellValueChangedEventArgs(this.mColumn, this.mNode, mSelectionTextBox.EditValue, this.mOldSelectionField);
            OnSelectionFieldChanging(cell);

            this.mIsSelectionUpdating = false;
        }

        /// <summary>
        /// Raises the formula changed event.
        /// </summary>
        /// <param name="cancel">if set to <c>true</c> [cancel].</param>
        private void RaiseFormulaChangedEvent(bool cancel)
        {
            if (this.mIsFormulaUpdating)
            {
                return;
            }
            // The pending flag is cleared before raising, so an edit is committed once even when
            // Leave, Return and a cell switch all follow. Handlers may set Cancel, and the box
            // then shows OldValue; otherwise it shows args.Value. Both writes happen under the
            // guard and raise no FormulaChanging.
            this.mFormulaChanged = false;
            this.mIsFormulaUpdating = true;

            CellValueChangedEventArgs args = new CellValueChangedEventArgs(this.mColumn, this.mNode, mFormulaTextBox.EditValue, this.mOldFormula);
            args.Cancel = cancel;
            OnFormulaChanged(args);
            if (args.Cancel)
            {
                mFormulaTextBox.EditValue = args.OldValue;
            }
            else
            {
                mFormulaTextBox.EditValue = args.Value;
                // The committed formula is the one that Escape returns to from now on.
                this.mOldFormula = Convert.ToString(args.Value);
            }

            this.mIsFormulaUpdating = false;
        }

        /// <summary>
        /// Raises the formula changing event.
        /// </summary>
        private void RaiseFormulaChangingEvent()
        {
            if (this.mIsFormulaUpdating)
            {
                return;
            }

            // This marks the formula as pending so that SetFormula or Leave will commit it. While
            // handlers run, the guard stops any text they write from raising this event again.
            this.mFormulaChanged = true;
            this.mIsFormulaUpdating = true;

            CellValueChangedEventArgs cell = new CellValueChangedEventArgs(this.mColumn, this.mNode, mFormulaTextBox.EditValue, this.mOldFormula);
            OnFormulaChanging(cell);

            this.mIsFormulaUpdating = false;
        }

        /// <summary>
        /// Raises the BeforeShowContextMenu event.
        /// </summary>
        /// <param name="args">The arguments.</param>
        private void RaiseBeforeShowContextMenu(BeforeShowContextMenuEventArgs args)
        {
            if (this.BeforeShowContextMenu != null)
            {
                this.BeforeShowContextMenu(this, args);
            }
        }

        /// <summary>
        /// Raises the ShowFormulaEditor event.
        /// </summary>
        private void RaiseShowFormulaEditor()
        {
            // Focusing the box and selecting its text can raise TextChanged. The flag keeps those
            // changes from being reported as edits while the editor is being opened.
            this.mShowingFormulaEditor = true;
            this.mFormulaTextBox.Focus();
            this.mFormulaTextBox.SelectAll();
            this.mShowingFormulaEditor = false;
            this.OnShowFormulaEditor(new CellValueChangedEventArgs(this.mColumn, this.mNode, mFormulaTextBox.EditValue, this.mOldFormula));
        }

        /// <summary>
        /// Customizes the initialize for the controls.
        /// </summary>
        private void CustomInitialize()
        {
            this.mFormulaTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.mFormulaTextBox.BorderStyle = BorderStyles.NoBorder;
            this.mFormulaTextBox.Location = new System.Drawing.Point(1, 1);
            this.mFormulaTextBox.Name = "mFormulaTextBox";
            this.mFormulaTextBox.Size = new Size(199, 20);
            this.mFormulaTextBox.TabIndex = 0;
            this.mFormulaTextBox.AllowNavigation = true;
            this.mFormulaTextBox.TextChanged += new EventHandler(formulaTextBox_TextChanged);
            this.mFormulaTextBox.KeyDown += new KeyEventHandler(formulaTextBox_KeyDown);
            this.mFormulaTextBox.Leave += new EventHandler(formulaTextBox_Leave);
            this.mFormulaTextBox.KeyPress += new KeyPressEventHandler(formulaTextBox_KeyPress);
            this.mFormulaTextBox.Enter += new EventHandler(this.formulaTextBox_Enter);
            this.mFormulaTextBox.DoubleClick += new System.EventHandler(mFormulaTextBox_DoubleClick);
            this.formulaPanel.Controls.Add(this.mFormulaTextBox);

            this.mSelectionTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
            this.mSelectionTextBox.BorderStyle = BorderStyles.NoBorder;
            this.mSelectionTextBox.Location = new System.Drawing.Point(1, 1);
            this.mSelectionTextBox.Name = "selectionTextBox";
            this.mSelectionTextBox.Size = new Size(23, 20);
            this.mSelectionTextBox.TabIndex = 0;
            // The selection box is created read-only. Its Enter, Leave and key handlers still run.
            this.mSelectionTextBox.AllowEdit = false;
            this.mSelectionTextBox.TextChanged += new EventHandler(selectionTextBox_TextChanged);
            this.mSelectionTextBox.KeyDown += new KeyEventHandler(selectionTextBox_KeyDown);
            this.mSelectionTextBox.Leave += new EventHandler(selectionTextBox_Leave);
            this.mSelectionTextBox.Enter += new EventHandler(selectionTextBox_Enter);
            this.selectionPanel.Controls.Add(this.mSelectionTextBox);

            // The control starts with navigation disabled, cancel and apply hidden, and the
            // formula editor button disabled. Callers enable these as a cell becomes available.
            EnableNavigationBar(false, false);
            ShowCancelApplyButton(false);
            DisableFormulaEditorButton();
        }
    }
}
