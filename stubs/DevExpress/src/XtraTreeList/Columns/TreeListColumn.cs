// Stand-in for the third-party UI library (DevExpress.XtraTreeList.Columns): written from its
// callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>What the user may do with a column.</summary>
    public class TreeListOptionsColumn
    {
        /// <summary>Gets or sets whether the column can be dragged to another position.</summary>
        public bool AllowMove { get; set; } = true;

        /// <summary>Gets or sets whether a header click sorts by the column.</summary>
        public bool AllowSort { get; set; } = true;

        /// <summary>Gets or sets whether the column's cells can be focused.</summary>
        public bool AllowFocus { get; set; } = true;

        /// <summary>Gets or sets whether the editor opens read-only.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Gets or sets whether an editor can open on the column's cells.</summary>
        public bool AllowEdit { get; set; } = true;

        /// <summary>Gets or sets whether the column can be resized by its header edge.</summary>
        public bool AllowSize { get; set; } = true;
    }

    /// <summary>
    /// A column of a tree list. Its visible index is its place among the tree list's visible
    /// columns (-1 when hidden); a node's value for it is found by its field name.
    /// </summary>
    public class TreeListColumn
    {
        private static int mSortSequence;
        private TreeList mTreeList;
        private string mCaption = string.Empty;
        private string mFieldName = string.Empty;
        private string mName = string.Empty;
        private int mWidth = 75;
        private int mMinWidth = 20;
        private int mAbsoluteIndex = -1;
        private SortOrder mSortOrder = SortOrder.None;
        private int mSortIndex = -1;
        private RepositoryItem mColumnEdit;
        private TreeListOptionsColumn mOptionsColumn = new TreeListOptionsColumn();
        private AppearanceObject mAppearanceCell = new AppearanceObject(System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window);

        /// <summary>Gets the tree list the column belongs to.</summary>
        public TreeList TreeList { get { return mTreeList; } internal set { mTreeList = value; } }

        /// <summary>Gets or sets the header text.</summary>
        public string Caption { get { return mCaption; } set { mCaption = value ?? string.Empty; Invalidate(); } }

        /// <summary>Gets or sets the field whose values the column shows.</summary>
        public string FieldName { get { return mFieldName; } set { mFieldName = value ?? string.Empty; } }

        /// <summary>Gets or sets the name of the column.</summary>
        public string Name { get { return mName; } set { mName = value ?? string.Empty; } }

        /// <summary>Gets or sets the width; it is never less than MinWidth.</summary>
        public int Width
        {
            get { return mWidth; }
            set
            {
                int width = Math.Max(value, mMinWidth);
                if (width != mWidth)
                {
                    mWidth = width;
                    if (mTreeList != null) mTreeList.ColumnWidthChangedCore(this);
                }
            }
        }

        /// <summary>Gets or sets the least width.</summary>
        public int MinWidth
        {
            get { return mMinWidth; }
            set
            {
                mMinWidth = Math.Max(0, value);
                Width = mWidth;
            }
        }

        /// <summary>Gets or sets the index by which the column is known in its collection.</summary>
        public int AbsoluteIndex { get { return mAbsoluteIndex; } set { mAbsoluteIndex = value; } }

        /// <summary>Gets or sets whether the column is shown; a shown column is added at the end.</summary>
        public virtual bool Visible
        {
            get { return VisibleIndex >= 0; }
            set
            {
                if (value != Visible) VisibleIndex = value ? int.MaxValue : -1;
            }
        }

        /// <summary>Gets or sets the place among the visible columns; -1 hides the column.</summary>
        public int VisibleIndex
        {
            get { return mTreeList == null ? -1 : mTreeList.VisibleColumns.IndexOf(this); }
            set
            {
                if (mTreeList != null) mTreeList.SetColumnVisibleIndex(this, value);
            }
        }

        /// <summary>Gets or sets the sort order; the nodes are sorted by the columns in the order their sorting was set.</summary>
        public SortOrder SortOrder
        {
            get { return mSortOrder; }
            set
            {
                if (value == mSortOrder) return;
                mSortOrder = value;
                mSortIndex = value == SortOrder.None ? -1 : ++mSortSequence;
                if (mTreeList != null) mTreeList.SortChanged();
            }
        }

        internal int SortIndex { get { return mSortIndex; } }

        /// <summary>Gets or sets the editor settings of the column's cells; null uses a text editor.</summary>
        public RepositoryItem ColumnEdit { get { return mColumnEdit; } set { mColumnEdit = value; Invalidate(); } }

        /// <summary>Gets what the user may do with the column.</summary>
        public TreeListOptionsColumn OptionsColumn { get { return mOptionsColumn; } }

        /// <summary>Gets the appearance of the column's cells: its text alignment.</summary>
        public AppearanceObject AppearanceCell { get { return mAppearanceCell; } }

        private void Invalidate()
        {
            if (mTreeList != null) mTreeList.Invalidate();
        }
    }

    /// <summary>The columns of a tree list, known by absolute index, name or field name.</summary>
    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        private TreeList mTreeList;
        private List<TreeListColumn> mColumns = new List<TreeListColumn>();

        /// <summary>Creates the collection of the tree list.</summary>
        public TreeListColumnCollection(TreeList treeList)
        {
            mTreeList = treeList;
        }

        /// <summary>Gets the number of columns.</summary>
        public int Count { get { return mColumns.Count; } }

        /// <summary>Gets the column with the absolute index, or null.</summary>
        public TreeListColumn this[int absoluteIndex] { get { return mColumns.Find(delegate(TreeListColumn c) { return c.AbsoluteIndex == absoluteIndex; }); } }

        /// <summary>Gets the column with the field name, or null.</summary>
        public TreeListColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }

        /// <summary>Creates, adds and returns a hidden column with the next free absolute index.</summary>
        public TreeListColumn Add()
        {
            TreeListColumn column = CreateColumn();
            int index = 0;
            foreach (TreeListColumn other in mColumns) index = Math.Max(index, other.AbsoluteIndex + 1);
            column.AbsoluteIndex = index;
            column.TreeList = mTreeList;
            mColumns.Add(column);
            return column;
        }

        /// <summary>Removes a column; it is hidden and loses the focus.</summary>
        public void Remove(TreeListColumn column)
        {
            if (column != null && mColumns.Contains(column))
            {
                mTreeList.OnColumnRemoving(column);
                mColumns.Remove(column);
                column.TreeList = null;
            }
        }

        /// <summary>Removes all columns.</summary>
        public void Clear()
        {
            foreach (TreeListColumn column in mColumns.ToArray()) Remove(column);
        }

        /// <summary>Returns the column of the name, or null.</summary>
        public TreeListColumn ColumnByName(string name)
        {
            return mColumns.Find(delegate(TreeListColumn c) { return c.Name == name; });
        }

        /// <summary>Returns the column of the field name, or null.</summary>
        public TreeListColumn ColumnByFieldName(string fieldName)
        {
            return mColumns.Find(delegate(TreeListColumn c) { return c.FieldName == fieldName; });
        }

        /// <summary>Enumerates the columns in the order they were added.</summary>
        public IEnumerator<TreeListColumn> GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }

        /// <summary>Creates the column that Add adds.</summary>
        protected virtual TreeListColumn CreateColumn()
        {
            return new TreeListColumn();
        }
    }
}
