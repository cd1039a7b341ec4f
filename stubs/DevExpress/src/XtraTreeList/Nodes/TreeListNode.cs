// Stand-in for the third-party UI library (DevExpress.XtraTreeList.Nodes and .Data): written from
// its callers in this repository, built on System.Windows.Forms.
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>
    /// A node of a tree list: a value per column, child nodes, and expanded and visible state.
    /// Expanding and collapsing go through the tree list, which raises its events.
    /// </summary>
    public class TreeListNode
    {
        private TreeListNodes mOwner;
        private TreeListNodes mNodes;
        private bool mExpanded;
        private bool mHasChildren;
        private bool mVisible = true;
        private Dictionary<object, object> mValues = new Dictionary<object, object>();

        /// <summary>Creates a node for the owner collection; the tree list adds it.</summary>
        public TreeListNode(int id, TreeListNodes owner)
        {
            Id = id;
            mOwner = owner;
        }

        internal int Id { get; private set; }

        /// <summary>Gets the tree list, or null once the node is removed.</summary>
        public TreeList TreeList { get { return mOwner == null ? null : mOwner.TreeList; } }

        /// <summary>Gets the parent node, or null for a root node.</summary>
        public TreeListNode ParentNode { get { return mOwner == null ? null : mOwner.ParentNode; } }

        /// <summary>Gets the child nodes.</summary>
        public TreeListNodes Nodes
        {
            get
            {
                if (mNodes == null) mNodes = new TreeListNodes(null, this);
                return mNodes;
            }
        }

        /// <summary>Gets the depth of the node: 0 for a root node.</summary>
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }

        /// <summary>Gets or sets whether the node is in the tree list's selection.</summary>
        public bool Selected
        {
            get { return TreeList != null && TreeList.Selection.Contains(this); }
            set
            {
                if (TreeList == null || value == Selected) return;
                if (value)
                {
                    TreeList.Selection.Add(this);
                }
                else TreeList.Selection.Remove(this);
            }
        }

        /// <summary>Gets the first child node, or null.</summary>
        public TreeListNode FirstNode { get { return mNodes == null ? null : mNodes.FirstNode; } }

        /// <summary>Gets the node before this one under the same parent, or null.</summary>
        public TreeListNode PrevNode { get { return Sibling(-1); } }

        /// <summary>Gets the node after this one under the same parent, or null.</summary>
        public TreeListNode NextNode { get { return Sibling(1); } }

        /// <summary>Gets the shown row above this one, or null.</summary>
        public TreeListNode PrevVisibleNode { get { return TreeList == null ? null : TreeList.GetNodeByVisibleIndex(TreeList.GetVisibleIndexByNode(this) - 1); } }

        /// <summary>Gets the shown row below this one, or null; null also when this one is not shown.</summary>
        public TreeListNode NextVisibleNode
        {
            get
            {
                int index = TreeList == null ? -1 : TreeList.GetVisibleIndexByNode(this);
                return index < 0 ? null : TreeList.GetNodeByVisibleIndex(index + 1);
            }
        }

        /// <summary>Gets the text the cell of the column with the absolute index shows.</summary>
        public string GetDisplayText(int columnIndex)
        {
            TreeListColumn column = TreeList == null ? null : TreeList.Columns[columnIndex];
            return column == null ? string.Empty : TreeList.GetCellDisplayText(this, column);
        }

        /// <summary>Whether the given node is above this one.</summary>
        public bool HasAsParent(TreeListNode node)
        {
            for (TreeListNode parent = ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (parent == node) return true;
            }
            return false;
        }

        private TreeListNode Sibling(int offset)
        {
            if (mOwner == null) return null;
            int index = mOwner.IndexOf(this) + offset;
            return index >= 0 && index < mOwner.Count ? mOwner[index] : null;
        }

        /// <summary>Gets or sets whether the node shows an expand button; it has one while it has child nodes.</summary>
        public bool HasChildren
        {
            get { return mHasChildren || (mNodes != null && mNodes.Count > 0); }
            set
            {
                mHasChildren = value;
                if (TreeList != null) TreeList.LayoutChanged();
            }
        }

        /// <summary>Gets or sets whether the child nodes are shown; the tree list may refuse the change.</summary>
        public bool Expanded
        {
            get { return mExpanded; }
            set
            {
                if (TreeList != null)
                {
                    TreeList.ChangeExpanded(this, value);
                }
                else mExpanded = value;
            }
        }

        internal bool ExpandedCore { get { return mExpanded; } set { mExpanded = value; } }

        /// <summary>Gets or sets whether the node is shown.</summary>
        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                if (TreeList != null) TreeList.LayoutChanged();
            }
        }

        /// <summary>Gets or sets data attached to the node.</summary>
        public object Tag { get; set; }

        /// <summary>Gets or sets the value of a column, given as the column, its absolute index or its field name.</summary>
        public virtual object this[object columnID]
        {
            get { return GetValue(columnID); }
            set { SetValue(columnID, value); }
        }

        /// <summary>Returns the value of a column, given as the column, its absolute index or its field name.</summary>
        public virtual object GetValue(object columnID)
        {
            object value;
            mValues.TryGetValue(NodeDataKey.Get(TreeList, columnID), out value);
            return value;
        }

        /// <summary>Sets the value of a column; the tree list repaints and raises NodeChanged.</summary>
        public virtual void SetValue(object columnID, object value)
        {
            mValues[NodeDataKey.Get(TreeList, columnID)] = value;
            if (TreeList != null) TreeList.NodeValueChanged(this);
        }

        internal void CopyValuesTo(TreeListNode node)
        {
            node.mValues = new Dictionary<object, object>(mValues);
            node.Tag = Tag;
        }

        internal TreeListNodes Owner { get { return mOwner; } set { mOwner = value; } }
    }

    /// <summary>The ordered child nodes of a node, or the root nodes of a tree list.</summary>
    public class TreeListNodes : ReadOnlyCollection<TreeListNode>
    {
        private TreeList mTreeList;

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode) : base(new List<TreeListNode>())
        {
            mTreeList = treeList;
            ParentNode = parentNode;
        }

        /// <summary>Gets the tree list, or null once the nodes are removed.</summary>
        public TreeList TreeList { get { return ParentNode != null ? ParentNode.TreeList : mTreeList; } }

        /// <summary>Gets the first node, or null.</summary>
        public TreeListNode FirstNode { get { return Count > 0 ? this[0] : null; } }

        /// <summary>Gets the last node, or null.</summary>
        public TreeListNode LastNode { get { return Count > 0 ? this[Count - 1] : null; } }

        internal TreeListNode ParentNode { get; private set; }

        /// <summary>Removes all the nodes.</summary>
        public void Clear()
        {
            TreeList treeList = TreeList;
            foreach (TreeListNode node in Items)
            {
                node.Owner = null;
            }
            Items.Clear();
            if (treeList != null) treeList.NodesChanged();
        }

        internal void Add(TreeListNode node)
        {
            node.Owner = this;
            Items.Add(node);
        }

        internal void Insert(int index, TreeListNode node)
        {
            node.Owner = this;
            Items.Insert(Math.Max(0, Math.Min(index, Items.Count)), node);
        }

        internal void Remove(TreeListNode node)
        {
            if (Items.Remove(node)) node.Owner = null;
        }

        internal void Sort(Comparison<TreeListNode> comparison)
        {
            // A stable sort, so nodes that compare equal keep their order.
            List<TreeListNode> sorted = new List<TreeListNode>(System.Linq.Enumerable.OrderBy(Items, n => n, Comparer<TreeListNode>.Create(comparison)));
            Items.Clear();
            foreach (TreeListNode node in sorted)
            {
                Items.Add(node);
                if (node.HasChildren) node.Nodes.Sort(comparison);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Data
{
    /// <summary>The key a node stores a column's value under: the column's field name.</summary>
    internal static class NodeDataKey
    {
        public static object Get(TreeList treeList, object columnID)
        {
            TreeListColumn column = columnID as TreeListColumn;
            if (column == null && columnID is int && treeList != null) column = treeList.Columns[(int)columnID];
            if (column != null) return column.FieldName.Length > 0 ? (object)column.FieldName : column;
            return columnID;
        }
    }
}
