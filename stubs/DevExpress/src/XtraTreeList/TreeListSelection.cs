// Stand-in for the third-party UI library (DevExpress.XtraTreeList: node selection, visible rows,
// row indicators and editing events): written from its callers in this repository, built on
// System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>The selected nodes of a tree list, in the order they were selected.</summary>
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        private readonly TreeList mTreeList;
        private readonly List<TreeListNode> mNodes = new List<TreeListNode>();

        internal TreeListMultiSelection(TreeList treeList)
        {
            mTreeList = treeList;
        }

        /// <summary>Gets the number of selected nodes.</summary>
        public int Count { get { return mNodes.Count; } }

        /// <summary>Gets the selected node at the index.</summary>
        public TreeListNode this[int index] { get { return mNodes[index]; } }

        /// <summary>Selects the node; with single selection, it replaces the selected one.</summary>
        public void Add(TreeListNode node)
        {
            if (node == null || node.TreeList != mTreeList || mNodes.Contains(node)) return;
            if (!mTreeList.OptionsSelection.MultiSelect) mNodes.Clear();
            mNodes.Add(node);
            mTreeList.SelectionChangedCore();
        }

        /// <summary>Unselects the node.</summary>
        public void Remove(TreeListNode node)
        {
            if (mNodes.Remove(node)) mTreeList.SelectionChangedCore();
        }

        /// <summary>Unselects all nodes.</summary>
        public void Clear()
        {
            if (mNodes.Count == 0) return;
            mNodes.Clear();
            mTreeList.SelectionChangedCore();
        }

        /// <summary>Whether the node is selected.</summary>
        public bool Contains(TreeListNode node)
        {
            return mNodes.Contains(node);
        }

        /// <summary>Enumerates the selected nodes.</summary>
        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return new List<TreeListNode>(mNodes).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Makes the node the only selected one; null clears the selection.</summary>
        public void Set(TreeListNode node)
        {
            Set(node == null ? new TreeListNode[0] : new TreeListNode[] { node });
        }

        /// <summary>Makes the nodes of the tree list the selected ones; null clears the selection.</summary>
        public void Set(IEnumerable nodes)
        {
            List<TreeListNode> list = new List<TreeListNode>();
            foreach (TreeListNode node in nodes ?? new TreeListNode[0])
            {
                if (node != null && node.TreeList == mTreeList && !list.Contains(node)) list.Add(node);
            }
            if (mNodes.Count == list.Count && mNodes.TrueForAll(list.Contains)) return;
            mNodes.Clear();
            mNodes.AddRange(list);
            mTreeList.SelectionChangedCore();
        }

        internal void RemoveDetached()
        {
            if (Forget()) mTreeList.SelectionChangedCore();
        }

        /// <summary>Drops the nodes no longer in the tree list, without raising SelectionChanged.</summary>
        internal bool Forget()
        {
            return mNodes.RemoveAll(n => n.TreeList != mTreeList) > 0;
        }
    }

    public partial class TreeList
    {
        private int mIndicatorWidth;
        private int mTreeLevelWidth = DevExpress.XtraTreeList.ViewInfo.TreeListViewInfo.IndentWidth;
        private ScrollVisibility mVertScrollVisibility = ScrollVisibility.Auto;
        private Timer mHoverTimer;
        private Point mHoverLocation;

        /// <summary>Raised when the width of a column changed.</summary>
        public event ColumnChangedEventHandler ColumnWidthChanged;
        /// <summary>Raised while the value in an editor changes.</summary>
        public event CellValueChangedEventHandler CellValueChanging;
        /// <summary>Raised after an editor's value was written to its cell.</summary>
        public event CellValueChangedEventHandler CellValueChanged;
        /// <summary>Raised to paint a row indicator.</summary>
        public event CustomDrawNodeIndicatorEventHandler CustomDrawNodeIndicator;
        /// <summary>Raised on a character typed in the editor.</summary>
        public event KeyPressEventHandler EditorKeyPress;
        /// <summary>Raised before a node is focused; the focus may be refused.</summary>
        public event BeforeFocusNodeEventHandler BeforeFocusNode;
        /// <summary>Raised after a node collapsed.</summary>
        public event NodeEventHandler AfterCollapse;

        /// <summary>Gets or sets the width of the row indicators left of the cells; 0 shows none.</summary>
        public int IndicatorWidth { get { return mIndicatorWidth; } set { mIndicatorWidth = Math.Max(0, value); LayoutChanged(); } }

        /// <summary>Gets or sets how far each level of nodes is indented.</summary>
        public int TreeLevelWidth { get { return mTreeLevelWidth; } set { mTreeLevelWidth = Math.Max(0, value); LayoutChanged(); } }

        /// <summary>Gets or sets when the vertical scroll bar is shown.</summary>
        public ScrollVisibility VertScrollVisibility { get { return mVertScrollVisibility; } set { mVertScrollVisibility = value; LayoutChanged(); } }

        /// <summary>Gets or sets the visible index of the top row.</summary>
        public int TopVisibleNodeIndex { get { return TopVisibleIndex; } set { TopVisibleIndex = value; } }

        /// <summary>Gets the place of the focused row among the rows on the screen.</summary>
        public int FocusedRowIndex { get { return GetVisibleIndexByNode(FocusedNode) - TopVisibleIndex; } }

        /// <summary>Gets the column the nodes are sorted by at the sort index, or null.</summary>
        public TreeListColumn GetSortColumn(int sortIndex)
        {
            List<TreeListColumn> columns = SortedColumns();
            return sortIndex >= 0 && sortIndex < columns.Count ? columns[sortIndex] : null;
        }

        /// <summary>Moves the focus by the number of visible columns, within the row.</summary>
        public void MoveFocusedCell(int delta)
        {
            int index = FocusedColumn == null ? 0 : VisibleColumns.IndexOf(FocusedColumn) + delta;
            FocusedColumn = GetColumnByVisibleIndex(Math.Max(0, Math.Min(index, VisibleColumns.Count - 1)));
        }

        /// <summary>Focuses the node.</summary>
        public void SetFocusedNode(TreeListNode node)
        {
            FocusedNode = node;
        }

        /// <summary>Creates a node under the node with the id (at the root for -1) and fills it from an object[].</summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId)
        {
            return AppendNode(nodeData, FindNodeById(Nodes, parentNodeId));
        }

        ScrollBar IAccessibleGrid.HScroll { get { return null; } }

        ScrollBar IAccessibleGrid.VScroll { get { return mVScrollBar; } }

        /// <summary>Raises SelectionChanged.</summary>
        protected virtual void OnSelectionChanged()
        {
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>Raises CellValueChanged.</summary>
        protected virtual void RaiseCellValueChanged(CellValueChangedEventArgs e)
        {
            if (CellValueChanged != null) CellValueChanged(this, e);
        }

        /// <summary>Called once when the tree list's window was created.</summary>
        protected virtual void OnLoaded()
        {
        }

        /// <summary>Called before a node expands or collapses; false keeps it as it is.</summary>
        protected virtual bool OnBeforeChangeExpanded(TreeListNode node, bool newValue)
        {
            return true;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            OnLoaded();
        }

        /// <summary>Raises MouseHover whenever the pointer rests on the tree list, not only once after it enters.</summary>
        private void RestartHover(Point location)
        {
            if (mHoverTimer == null)
            {
                mHoverTimer = new Timer();
                mHoverTimer.Interval = SystemInformation.MouseHoverTime;
                mHoverTimer.Tick += delegate
                {
                    mHoverTimer.Stop();
                    if (!IsDisposed && ClientRectangle.Contains(PointToClient(Control.MousePosition))) OnMouseHover(EventArgs.Empty);
                };
            }
            if (location == mHoverLocation) return;
            mHoverLocation = location;
            mHoverTimer.Stop();
            mHoverTimer.Start();
        }

        internal void SelectionChangedCore()
        {
            Invalidate();
            OnSelectionChanged();
        }

        internal bool CanFocusNode(TreeListNode node)
        {
            if (node == null) return true;
            BeforeFocusNodeEventArgs e = new BeforeFocusNodeEventArgs(node);
            if (BeforeFocusNode != null) BeforeFocusNode(this, e);
            return e.CanFocus;
        }

        /// <summary>
        /// Selects on a click of the node: Control adds or removes it, Shift selects the rows from the anchor to it,
        /// a click on a selected node keeps the selection when KeepSelectedOnClick is set, else the node alone is selected.
        /// </summary>
        internal void SelectOnClick(TreeListNode node, TreeListNode anchor, bool control, bool shift)
        {
            if (OptionsSelection.MultiSelect && control)
            {
                node.Selected = !node.Selected;
            }
            else if (OptionsSelection.MultiSelect && shift && anchor != null && GetVisibleIndexByNode(anchor) >= 0)
            {
                int from = GetVisibleIndexByNode(anchor);
                int to = GetVisibleIndexByNode(node);
                Selection.Set(ViewInfo.VisibleNodes.GetRange(Math.Min(from, to), Math.Abs(to - from) + 1));
            }
            else if (!(node.Selected && OptionsBehavior.KeepSelectedOnClick))
            {
                Selection.Set(new TreeListNode[] { node });
            }
        }

        /// <summary>Selects the node moved to by a key, alone, unless Control is held.</summary>
        internal void SelectOnFocus(TreeListNode node, bool control, bool shift)
        {
            if (!control)
            {
                Selection.Set(new TreeListNode[] { node });
            }
        }

        internal void RaiseCustomDrawNodeIndicator(CustomDrawNodeIndicatorEventArgs e)
        {
            if (CustomDrawNodeIndicator != null) CustomDrawNodeIndicator(this, e);
        }

        /// <summary>
        /// Validates the editor's value and writes it to the cell, CellValueChanged following; a value that a
        /// ValidatingEditor handler wrote to the cell itself stays. A value refused is reported through
        /// InvalidValueException and, unless that ignores it, shown with the editor kept open (false).
        /// </summary>
        private bool PostEditValue(TreeListNode node, TreeListColumn column, object value)
        {
            object cell = node[column];
            BaseContainerValidateEditorEventArgs e = new BaseContainerValidateEditorEventArgs(value);
            if (ValidatingEditor != null) ValidatingEditor(this, e);
            if (!e.Valid)
            {
                InvalidValueExceptionEventArgs invalid = new InvalidValueExceptionEventArgs(e.ErrorText, e.Value);
                if (InvalidValueException != null) InvalidValueException(this, invalid);
                if (invalid.ExceptionMode == ExceptionMode.Ignore) return true;
                MessageBox.Show(this, invalid.ErrorText);
                return false;
            }
            if (node.TreeList != this) return true;
            if (object.ReferenceEquals(node[column], cell)) node[column] = e.Value;
            RaiseCellValueChanged(new CellValueChangedEventArgs(column, node, e.Value));
            return true;
        }

        private void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (EditorKeyPress != null) EditorKeyPress(this, e);
        }

        private void Editor_EditValueChanged(object sender, EventArgs e)
        {
            if (CellValueChanging != null && mEditNode != null) CellValueChanging(this, new CellValueChangedEventArgs(mEditColumn, mEditNode, ((BaseEdit)sender).EditValue));
        }

        private List<TreeListColumn> SortedColumns()
        {
            List<TreeListColumn> columns = new List<TreeListColumn>();
            foreach (TreeListColumn column in Columns)
            {
                if (column.SortOrder != SortOrder.None) columns.Add(column);
            }
            columns.Sort(delegate(TreeListColumn x, TreeListColumn y) { return x.SortIndex.CompareTo(y.SortIndex); });
            return columns;
        }

        private static TreeListNode FindNodeById(TreeListNodes nodes, int id)
        {
            foreach (TreeListNode node in nodes)
            {
                if (node.Id == id) return node;
                TreeListNode found = node.HasChildren ? FindNodeById(node.Nodes, id) : null;
                if (found != null) return found;
            }
            return null;
        }
    }
}
