/*
 * Builds the columns of a WorkbookTreeList and sets up how each one shows, sorts and edits its
 * values. Each factory first adds a column to the tree list's Columns collection through
 * CreateCommonColumn, which sets the field name, name, caption and text key set and hides the
 * column. The factory then overrides visibility, sorting, width, alignment, data types and the
 * in-place editor. Group factories create a GroupTreeListColumn parent and attach level-1 children
 * as LeftChild, MiddleChild or RightChild. Numeric columns swap in NumericNeededKeys and an editor
 * from CreateNumericEdit, and every factory returns null when the tree list passed in is null.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.StyleFormatConditions;

using DevExpress.XtraEditors.Repository;

using DevExpress.Skins;
using DevExpress.LookAndFeel;

using Autodesk.Takeoff.Workbook.Properties;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    using Autodesk.Takeoff.Core;

    /// <summary>
    /// Stateless factory: all members are static and no factory reads or writes any shared data, so
    /// the factories can be called in any order, though each call adds new columns to the given
    /// tree list.
    /// </summary>
    class WorkbookTreeListColumnBuilder
    {
        protected const Int32 mUnitColumnWidth = 48;

        /// <summary>
        /// Highest absolute index of the fixed detail-view columns (the hierarchy column); the
        /// object-property columns are added after it.
        /// </summary>
        internal const Int32 IndexOfPropertyColumns = 22;

        /// <summary>
        /// Creates the hierarchy column with an empty caption and locks it down: it is visible and
        /// cannot be hidden, sorted, moved or edited; index becomes the column's field name, name
        /// and absolute index.
        /// </summary>
        internal static WorkbookTreeListColumn CreateForHierachyColumn(
            WorkbookTreeList treeList, Int32 index)
        {
            // A null tree list returns null before anything is added, so callers must check the
            // result.
            if (null == treeList) { return null; }

            WorkbookTreeListColumn column =
                CreateCommonColumn(treeList, index, string.Empty);

            // CreateCommonColumn returns null when the collection's new column is not a
            // WorkbookTreeListColumn, and then every setting is skipped and null is passed back.
            if (null != column)
            {
                column.Visible = true;
                column.AllowHide = false;
                column.OptionsColumn.AllowSort = false;
                column.OptionsColumn.AllowMove = false;
                column.OptionsColumn.ReadOnly = true;
                column.OptionsColumn.AllowEdit = false;
            }

            return column;
        }

        /// <summary>
        /// Creates the read-only WBS column at the caller's width; it stays visible, cannot be
        /// moved or hidden, and is the one read-only column here that allows sorting.
        /// </summary>
        internal static WorkbookTreeListColumn CreateWBSColumn(
            WorkbookTreeList treeList, Int32 index, Int32 width)
        {
            if (null == treeList) { return null; }

            WorkbookTreeListColumn column = CreateCommonColumn(treeList,
                index, Resources.STR_COLUMN_WBS);

            if (null != column)
            {
                column.Visible = true;
                column.AllowHide = false;
                column.Width = width;

                column.OptionsColumn.AllowSort = true;
                column.OptionsColumn.AllowMove = false;
                column.OptionsColumn.ReadOnly = true;
                column.OptionsColumn.AllowEdit = false;
                // SortOrder starts the column in ascending order, so rows are sorted by this
                // column as soon as it is added.
                column.SortOrder = SortOrder.Ascending;
            }

            return column;
        }

        /// <summary>
        /// Creates the visible, sortable Description column; unlike the WBS column it is not made
        /// read-only, and its text editor shows and edits the raw value with no digit pattern.
        /// </summary>
        internal static WorkbookTreeListColumn CreateDescriptionColumn(
            WorkbookTreeList treeList, Int32 index, Int32 width)
        {
            if (null == treeList) { return null; }

            WorkbookTreeListColumn column = CreateCommonColumn(treeList,
                index, Resources.STR_COLUMN_DESCRIPTION);

            if (null != column)
            {
                column.Visible = true;
                column.AllowHide = false;
                column.Width = width;

                column.OptionsColumn.AllowSort = true;
                column.SortOrder = SortOrder.Ascending;
                column.ColumnEdit = CreateTextEdit("{0}", "{0}");
            }

            return column;
        }

        /// <summary>
        /// Creates the Complexity column, hidden by default, holding a right-aligned double value
        /// edited by a numeric editor that refuses a sign.
        /// </summary>
        internal static WorkbookTreeListColumn CreateComplexityColumn(
            WorkbookTreeList treeList, Int32 index)
        {
            if (null == treeList) { return null; }

            WorkbookTreeListColumn column = CreateCommonColumn(treeList,
                index, Resources.STR_COLUMN_COMPLEXITY);

            if (null != column)
            {
                // Replaces the text key set from CreateCommonColumn with the numeric set, which
                // has no letter keys.
                column.NeededTextKeys = NumericNeededKeys();

                column.Visible = false;
                // The OR keeps any flags already set on the column and only adds right alignment.
                column.TextFormatFlags |= TextFormatFlags.Right;
                column.OptionsColumn.AllowSort = true;
                column.DisplayType = TypeCode.Double;
                column.EditType = TypeCode.Double;

                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.00}", "{0}");

                if (null != edit)
                {
                    edit.AllowSign = false;
                    column.ColumnEdit = edit;
                }
            }

            return column;
        }

        /// <summary>
        /// Creates the Remarks column, with visibility, width and sort permission all taken from
        /// the caller and the header text aligned to the near side.
        /// </summary>
        internal static WorkbookTreeListColumn CreateRemarksColumn(
            WorkbookTreeList treeList, Int32 index,
            Int32 width, Boolean allowSort, Boolean visible)
        {
            if (null == treeList) { return null; }

            WorkbookTreeListColumn column = CreateCommonColumn(treeList,
                index,Resources.STR_COLUMN_REMARKS);

            if (null != column)
            {
                column.Visible = visible;
                column.Width = width;

                column.OptionsColumn.AllowSort = allowSort;
                column.HeaderAlignment = StringAlignment.Near;
                column.ColumnEdit = CreateTextEdit("{0}", "{0}");
            }

            return column;
        }

        /// <summary>
        /// Builds a quantity group: a parent carrying the caption, a left child showing the amount
        /// and a right child holding the unit in a combo box; both children share the caller's
        /// visibility and sort setting.
        /// </summary>
        internal static GroupTreeListColumn CreateQuantityColumn(
            WorkbookTreeList treeList,
            string caption, int lIndex, int rIndex,
            bool visible, int width, bool canSort)
        {
            if (null == treeList) { return null; }

            GroupTreeListColumn parent = new GroupTreeListColumn(treeList);
            parent.Caption = caption;
            parent.DisplayStyle = ColumnStyle.Quantity;

            // Children get empty captions, so only the parent's caption describes the group.
            WorkbookTreeListColumn left = CreateCommonColumn(treeList, lIndex, "");
            if (null != left)
            {
                left.Visible = visible;
                left.Level = 1;
                left.TextFormatFlags |= TextFormatFlags.Right;
                left.OptionsColumn.AllowSize = false;
                left.MultiSelect = true;
                left.OptionsColumn.AllowSort = canSort;
                left.DisplayType = TypeCode.Double;
                // The amount displays as a double but is edited as a string with a text editor,
                // and it keeps the text key set from CreateCommonColumn rather than the numeric
                // set.
                left.EditType = TypeCode.String;
                // Three decimals with thousands separators, for example 12.5 is shown as 12.500.
                left.ColumnEdit = CreateTextEdit("{0:#,##0.000}", "{0}");
                parent.LeftChild = left;
            }

            WorkbookTreeListColumn right = CreateCommonColumn(treeList, rIndex, "");
            if (null != right)
            {
                right.Visible = visible;
                right.IsUnitColumn = true;
                right.Level = 1;
                right.OptionsColumn.AllowSort = canSort;
                right.ColumnEdit = new WorkbookRepositoryItemComboBox();
                parent.RightChild = right;
            }

            // The split runs only when both children were created, because it reads and writes
            // widths on both.
            if (null != left && null != right)
            {
                // The unit child is shrunk to its minimum and the amount child takes the rest of
                // the requested width; for example width 120 with a minimum of 40 gives the amount
                // 80. When width is not larger than the unit width, the amount keeps its default
                // width.
                right.Width = right.MinWidth;
                if (width > right.Width) { left.Width = width - right.Width; }
            }

            return parent;
        }

        /// <summary>
        /// Builds a cost group whose left child holds the unit cost and whose right child holds the
        /// total; both start hidden, hold doubles, are right-aligned and use the numeric key set.
        /// </summary>
        internal static GroupTreeListColumn CreateCostColumn(
            WorkbookTreeList treeList, string caption, int lIndex, int rIndex)
        {
            if (null == treeList) { return null; }

            GroupTreeListColumn parent = new GroupTreeListColumn(treeList);
            parent.Caption = caption;
            parent.DisplayStyle = ColumnStyle.Cost;

            WorkbookTreeListColumn left = CreateCommonColumn(treeList, lIndex,
                Resources.STR_COLUMN_UNITCOST);

            if (null != left)
            {
                left.Visible = false;
                left.Level = 1;
                // The unit-cost child cannot be resized on its own, so its width is fixed within
                // the group.
                left.OptionsColumn.AllowSize = false;
                left.MultiSelect = true;
                left.DisplayType = TypeCode.Double;
                left.EditType = TypeCode.Double;
                left.TextFormatFlags |= TextFormatFlags.Right;
                left.NeededTextKeys = NumericNeededKeys();

                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.00; -#,##0.00; 0.00}", "{0}");

                if (null != edit)
                {
                    // Unit cost refuses a sign in the editor, while the total editor below leaves
                    // AllowSign at its default.
                    edit.AllowSign = false;
                    left.ColumnEdit = edit;
                }

                parent.LeftChild = left;
            }

            WorkbookTreeListColumn right = CreateCommonColumn(treeList, rIndex,
                Resources.STR_COLUMN_TOTAL);

            if (null != right)
            {
                right.Visible = false;
                right.Level = 1;
                right.DisplayType = TypeCode.Double;
                right.EditType = TypeCode.Double;
                right.TextFormatFlags |= TextFormatFlags.Right;
                right.NeededTextKeys = NumericNeededKeys();


                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.00; -#,##0.00; 0.00}", "{0}");

                if (null != edit) { right.ColumnEdit = edit; }

                parent.RightChild = right;
            }

            return parent;
        }

        /// <summary>
        /// Builds a dimension group keyed by names instead of indexes: name goes to the parent,
        /// lName and rName become the children's field names and names, and no absolute index is
        /// set on the children.
        /// </summary>
        internal static GroupTreeListColumn CreateObjectPropertyColumn(
            WorkbookTreeList treeList,
            string name, string caption, string lName, string rName)
        {
            if (null == treeList) { return null; }

            GroupTreeListColumn parent = new GroupTreeListColumn(treeList);
            parent.Name = name;
            parent.Caption = caption;
            // Uses the Dimension display style and the three-decimal numeric editor, matching
            // CreateDimensionColumn, but no width is split here.
            parent.DisplayStyle = ColumnStyle.Dimension;

            // The string overload of CreateCommonColumn is used, so the children stay hidden
            // because nothing here changes their visibility.
            WorkbookTreeListColumn left = CreateCommonColumn(treeList, lName, "");
            if (null != left)
            {
                left.Level = 1;
                left.OptionsColumn.AllowSize = false;
                left.OptionsColumn.AllowSort = true;
                left.MultiSelect = true;
                left.TextFormatFlags |= TextFormatFlags.Right;
                left.DisplayType = TypeCode.Double;
                left.EditType = TypeCode.Double;
                left.NeededTextKeys = NumericNeededKeys();

                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.000; -#,##0.000; 0.000}", "{0}");

                if (null != edit)
                {
                    edit.AllowSign = false;
                    left.ColumnEdit = edit;
                }

                parent.LeftChild = left;
            }

            WorkbookTreeListColumn right = CreateCommonColumn(treeList, rName, "");
            if (null != right)
            {
                right.Level = 1;
                // IsUnitColumn marks this child as the unit part of the pair; it is edited with a
                // combo box rather than a numeric editor.
                right.IsUnitColumn = true;
                right.OptionsColumn.AllowSort = true;
                right.ColumnEdit = new WorkbookRepositoryItemComboBox();
                parent.RightChild = right;
            }

            return parent;
        }

        /// <summary>
        /// Builds a visible, sortable dimension group by index: a left child with a three-decimal
        /// value that refuses a sign, and a right unit child with a combo box.
        /// </summary>
        internal static GroupTreeListColumn CreateDimensionColumn(
            WorkbookTreeList treeList, string caption, int lIndex, int rIndex, int width)
        {
            if (null == treeList) { return null; }

            GroupTreeListColumn parent = new GroupTreeListColumn(treeList);
            parent.Caption = caption;
            parent.DisplayStyle = ColumnStyle.Dimension;

            WorkbookTreeListColumn left = CreateCommonColumn(treeList, lIndex, "");
            if (null != left)
            {
                left.Visible = true;
                left.Level = 1;
                left.OptionsColumn.AllowSize = false;
                left.OptionsColumn.AllowSort = true;
                left.MultiSelect = true;
                left.TextFormatFlags |= TextFormatFlags.Right;
                left.DisplayType = TypeCode.Double;
                left.EditType = TypeCode.Double;
                left.NeededTextKeys = NumericNeededKeys();

                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.000; -#,##0.000; 0.000}", "{0}");

                if (null != edit)
                {
                    edit.AllowSign = false;
                    left.ColumnEdit = edit;
                }

                parent.LeftChild = left;
            }

            WorkbookTreeListColumn right = CreateCommonColumn(treeList, rIndex, "");
            if (null != right)
            {
                right.Visible = true;
                right.IsUnitColumn = true;
                right.Level = 1;
                right.OptionsColumn.AllowSort = true;
                right.ColumnEdit = new WorkbookRepositoryItemComboBox();
                parent.RightChild = right;
            }

            // Same split as the quantity group: the unit child takes its minimum width and the
            // value child takes what is left of width, and nothing changes when width is too
            // small.
            if (null != left && null != right)
            {
                right.Width = right.MinWidth;
                if (width > right.Width) { left.Width = width - right.Width; }
            }
            return parent;
        }

        /// <summary>
        /// Creates a single hidden Total Cost column holding a right-aligned double with the
        /// two-decimal, three-section pattern; AllowSign is left at its default on this editor.
        /// </summary>
        internal static WorkbookTreeListColumn CreateTotalCostColumn(
            WorkbookTreeList treeList, int index)
        {
            if (null == treeList) { return null; }

            WorkbookTreeListColumn column = CreateCommonColumn(treeList, index,
                Resources.STR_COLUMN_TOTALCOST);

            if (null != column)
            {
                column.TextFormatFlags |= TextFormatFlags.Right;
                column.DisplayType = TypeCode.Double;
                column.EditType = TypeCode.Double;
                column.NeededTextKeys = NumericNeededKeys();

                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.00; -#,##0.00; 0.00}", "{0}");

                if (null != edit) { column.ColumnEdit = edit; }
            }

            return column;
        }

        /// <summary>
        /// Builds a time group with three children: unit labor hours on the left, a total in the
        /// middle and a unit combo box on the right, all at level 1.
        /// </summary>
        internal static GroupTreeListColumn CreateTimeColumn(
            WorkbookTreeList treeList, string caption, int lIndex, int mIndex, int rIndex)
        {
            if (null == treeList) { return null; }

            GroupTreeListColumn parent = new GroupTreeListColumn(treeList);
            parent.Caption = caption;
            parent.DisplayStyle = ColumnStyle.Time;

            WorkbookTreeListColumn left = CreateCommonColumn(treeList, lIndex,
                Resources.STR_COLUMN_UNITLABORHOURS);
            // Left and right children keep the hidden state from CreateCommonColumn, and the
            // middle child is also set hidden, so all three start hidden.
            if (null != left)
            {
                left.Level = 1;
                left.OptionsColumn.AllowSize = false;
                left.DisplayType = TypeCode.Double;
                left.EditType = TypeCode.Double;
                left.TextFormatFlags |= TextFormatFlags.Right;
                left.NeededTextKeys = NumericNeededKeys();

                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.00; -#,##0.00; 0.00}", "{0}");

                if (null != edit)
                {
                    edit.AllowSign = false;
                    left.ColumnEdit = edit;
                }

                parent.LeftChild = left;
            }

            WorkbookTreeListColumn middle = CreateCommonColumn(treeList, mIndex,
                Resources.STR_COLUMN_TOTAL);
            if (null != middle)
            {
                middle.Visible = false;
                middle.Level = 1;
                middle.DisplayType = TypeCode.Double;
                middle.EditType = TypeCode.Double;
                middle.TextFormatFlags |= TextFormatFlags.Right;
                middle.OptionsColumn.AllowSize = false;
                middle.NeededTextKeys = NumericNeededKeys();

                WorkbookRepositoryItemNumericEdit edit =
                    CreateNumericEdit("{0:#,##0.00; -#,##0.00; 0.00}", "{0}");

                if (null != edit) { middle.ColumnEdit = edit; }
                // The total is attached as MiddleChild, which is used only by this group type.
                parent.MiddleChild = middle;
            }

            WorkbookTreeListColumn right = CreateCommonColumn(treeList, rIndex, "");
            if (null != right)
            {
                right.Level = 1;
                right.IsUnitColumn = true;
                right.ColumnEdit = new WorkbookRepositoryItemComboBox();
                parent.RightChild = right;
            }

            return parent;
        }

        /// <summary>
        /// Adds a new column and fills in the shared defaults; treeList must not be null, because
        /// this overload does not check and the callers test it first. The index is written as text
        /// into both FieldName and Name, for example 22 becomes "22", and also set as
        /// AbsoluteIndex.
        /// </summary>
        private static WorkbookTreeListColumn CreateCommonColumn(
            WorkbookTreeList treeList, Int32 index, String caption)
        {
            WorkbookTreeListColumn column =
                treeList.Columns.Add() as WorkbookTreeListColumn;

            if (null != column)
            {
                column.FieldName = index.ToString();
                column.Name = index.ToString();
                column.AbsoluteIndex = index;
                column.Caption = caption;
                // Every column starts hidden with text keys, so a factory must set Visible and
                // NeededTextKeys afterwards to change either.
                column.Visible = false;
                column.NeededTextKeys = TextNeededKeys();
            }

            return column;
        }

        /// <summary>
        /// Same defaults as the index overload, but the name is used directly for FieldName and
        /// Name and AbsoluteIndex is left untouched.
        /// </summary>
        private static WorkbookTreeListColumn CreateCommonColumn(
            WorkbookTreeList treeList, String name, String caption)
        {
            WorkbookTreeListColumn column =
                treeList.Columns.Add() as WorkbookTreeListColumn;

            if (null != column)
            {
                column.FieldName = name;
                column.Name = name;
                column.Caption = caption;
                column.Visible = false;
                column.NeededTextKeys = TextNeededKeys();
            }

            return column;
        }

        /// <summary>
        /// Creates a new text editor on each call, so no two columns share an editor instance; both
        /// display and edit formats are given the numeric format type with the caller's patterns.
        /// </summary>
        private static WorkbookRepositoryItemTextEdit CreateTextEdit(
            String displayPattern, String editPattern)
        {
            WorkbookRepositoryItemTextEdit repositoryItemTextEdit =
                new WorkbookRepositoryItemTextEdit();

            repositoryItemTextEdit.DisplayFormat.FormatType = FormatType.Numeric;
            repositoryItemTextEdit.DisplayFormat.FormatString = displayPattern;
            repositoryItemTextEdit.EditFormat.FormatType = FormatType.Numeric;
            repositoryItemTextEdit.EditFormat.FormatString = editPattern;

            return repositoryItemTextEdit;
        }

        /// <summary>
        /// Creates a new numeric editor on each call with the same numeric format type for display
        /// and edit; callers may then set AllowSign on the returned editor.
        /// </summary>
        private static WorkbookRepositoryItemNumericEdit CreateNumericEdit(
            String displayPattern, String editPattern)
        {
            WorkbookRepositoryItemNumericEdit numericEdit =
                new WorkbookRepositoryItemNumericEdit();

            numericEdit.DisplayFormat.FormatType = FormatType.Numeric;
            numericEdit.DisplayFormat.FormatString = displayPattern;
            numericEdit.EditFormat.FormatType = FormatType.Numeric;
            numericEdit.EditFormat.FormatString = editPattern;

            return numericEdit;
        }

        /// <summary>
        /// Returns the key set for text columns: letters, top-row and numpad digits, arithmetic
        /// keys, OEM punctuation, Space, Back, Delete, Clear, F2 and F20. A new array is built on
        /// each call, so changing one column's array does not affect another.
        /// </summary>
        protected static Keys[] TextNeededKeys()
        {
            Keys[] keys = {
                      Keys.F2,
                      Keys.A,
                      Keys.Add,
                      Keys.B,
                      Keys.Back,
                      Keys.C,
                      Keys.Clear,
                      Keys.D,
                      Keys.D0,
                      Keys.D1,
                      Keys.D2,
                      Keys.D3,
                      Keys.D4,
                      Keys.D5,
                      Keys.D6,
                      Keys.D7,
                      Keys.D8,
                      Keys.D9,
                      Keys.Decimal,
                      Keys.Delete,
                      Keys.Divide,
                      Keys.E,
                      Keys.F,
                      Keys.F20,
                      Keys.G,
                      Keys.H,
                      Keys.I,
                      Keys.J,
                      Keys.K,
                      Keys.L,
                      Keys.M,
                      Keys.Multiply,
                      Keys.N,
                      Keys.NumPad0,
                      Keys.NumPad1,
                      Keys.NumPad2,
                      Keys.NumPad3,
                      Keys.NumPad4,
                      Keys.NumPad5,
                      Keys.NumPad6,
                      Keys.NumPad7,
                      Keys.NumPad8,
                      Keys.NumPad9,
                      Keys.O,
                      Keys.OemBackslash,
                      Keys.OemCloseBrackets,
                      Keys.Oemcomma,
                      Keys.OemMinus,
                      Keys.OemOpenBrackets,
                      Keys.OemPeriod,
                      Keys.OemPipe,
                      Keys.Oemplus,
                      Keys.OemQuestion,
                      Keys.OemQuotes,
                      Keys.OemSemicolon,
                      Keys.Oemtilde,
                      Keys.P,
                      Keys.Q,
                      Keys.R,
                      Keys.S,
                      Keys.Space,
                      Keys.Subtract,
                      Keys.T,
                      Keys.U,
                      Keys.V,
                      Keys.W,
                      Keys.X,
                      Keys.Y,
                      Keys.Z };

            return keys;
        }

        /// <summary>
        /// Returns the key set for numeric columns, which is the text set without the letter keys
        /// and without the bracket, pipe, plus, quote and semicolon OEM keys. It also builds a new
        /// array on each call.
        /// </summary>
        protected static Keys[] NumericNeededKeys()
        {
            Keys[] keys = {
                      Keys.F2,
                      Keys.Add,
                      Keys.Back,
                      Keys.Clear,
                      Keys.D0,
                      Keys.D1,
                      Keys.D2,
                      Keys.D3,
                      Keys.D4,
                      Keys.D5,
                      Keys.D6,
                      Keys.D7,
                      Keys.D8,
                      Keys.D9,
                      Keys.Decimal,
                      Keys.Delete,
                      Keys.Divide,
                      Keys.F20,
                      Keys.Multiply,
                      Keys.NumPad0,
                      Keys.NumPad1,
                      Keys.NumPad2,
                      Keys.NumPad3,
                      Keys.NumPad4,
                      Keys.NumPad5,
                      Keys.NumPad6,
                      Keys.NumPad7,
                      Keys.NumPad8,
                      Keys.NumPad9,
                      Keys.OemBackslash,
                      Keys.Oemcomma,
                      Keys.OemMinus,
                      Keys.OemPeriod,
                      Keys.OemQuestion,
                      Keys.Oemtilde,
                      Keys.Space,
                      Keys.Subtract };

            return keys;
        }
    }
}
