// Stand-in for the third-party UI library (DevExpress.XtraTreeList: options, enums, hit info and
// event data): written from its callers in this repository, built on System.Windows.Forms.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    #region Enums

    /// <summary>The part of a tree list at a point.</summary>
    public enum HitInfoType
    {
        Empty,
        Cell,
        Button,
        Row,
        Column,
        ColumnEdge,
        ColumnButton,
        BehindColumn,
        DragColumn,
        HeaderPanel,
        EmptyRow,
        Indicator,
        RowIndicator = Indicator,
        FixedLeftDiv,
        FixedRightDiv
    }

    /// <summary>When a scroll bar is shown.</summary>
    public enum ScrollVisibility
    {
        Auto,
        Never,
        Always
    }

    /// <summary>How the lines between parent and child nodes are drawn.</summary>
    public enum LineStyle
    {
        None,
        Percent50
    }

    /// <summary>Which cells show their editor buttons.</summary>
    public enum ShowButtonModeEnum
    {
        Default,
        ShowForFocusedCell
    }

    /// <summary>What the mouse is doing in a tree list.</summary>
    public enum TreeListState
    {
        Regular,
        ColumnSizing,
        ColumnDragging
    }

    #endregion

    #region Options

    /// <summary>How a tree list behaves.</summary>
    public class TreeListOptionsBehavior
    {
        /// <summary>Gets or sets whether rows are as high as their content.</summary>
        public bool AutoNodeHeight { get; set; } = true;

        /// <summary>Gets or sets whether the tree list drags nodes itself.</summary>
        public bool DragNodes { get; set; }

        /// <summary>Gets or sets whether a click keeps the selected nodes selected.</summary>
        public bool KeepSelectedOnClick { get; set; } = true;

        /// <summary>Gets or sets whether cells can be edited.</summary>
        public bool Editable { get; set; } = true;

        /// <summary>Gets or sets whether Tab moves the focus between cells.</summary>
        public bool UseTabKey { get; set; }

        /// <summary>Gets or sets whether an opened editor selects its whole text.</summary>
        public bool AutoSelectAllInEditor { get; set; } = true;

        /// <summary>Gets or sets whether the editor closes when it loses the focus.</summary>
        public bool CloseEditorOnLostFocus { get; set; } = true;

        /// <summary>Gets or sets whether arrow keys leave the editor for the next cell.</summary>
        public bool MoveOnEdit { get; set; } = true;

        /// <summary>Gets or sets whether a click opens the editor at once, not only a click on the focused cell.</summary>
        public bool ImmediateEditor { get; set; } = true;

        /// <summary>Gets or sets whether a double click expands or collapses a node.</summary>
        public bool AllowExpandOnDblClick { get; set; } = true;

        /// <summary>Gets or sets whether cut-off cell texts are shown in a tooltip.</summary>
        public bool ShowToolTips { get; set; } = true;

        /// <summary>Gets or sets whether an editor opens when the mouse button is released rather than pressed.</summary>
        public bool ShowEditorOnMouseUp { get; set; }

        /// <summary>Gets or sets whether the focus moves to the next row after the last cell of a row.</summary>
        public bool AutoMoveRowFocus { get; set; } = true;

        /// <summary>Gets or sets whether Enter moves the focus to the next column.</summary>
        public bool EnterMovesNextColumn { get; set; }
    }

    /// <summary>How nodes and cells are selected.</summary>
    public class TreeListOptionsSelection
    {
        /// <summary>Gets or sets whether several nodes can be selected.</summary>
        public bool MultiSelect { get; set; }

        /// <summary>Gets or sets whether the focused cell is painted in the selection colors.</summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;

        /// <summary>Gets or sets whether the focused row is painted in the selected-row appearance.</summary>
        public bool EnableAppearanceFocusedRow { get; set; } = true;

        /// <summary>Gets or sets whether only the focused cell of a selected row is painted selected.</summary>
        public bool InvertSelection { get; set; }
    }

    /// <summary>What a tree list shows.</summary>
    public class TreeListOptionsView
    {
        /// <summary>Gets or sets whether the last column stretches to the client width.</summary>
        public bool AutoWidth { get; set; } = true;

        /// <summary>Gets or sets whether lines are drawn between rows.</summary>
        public bool ShowHorzLines { get; set; } = true;

        /// <summary>Gets or sets whether lines are drawn between columns.</summary>
        public bool ShowVertLines { get; set; } = true;

        /// <summary>Gets or sets whether an indicator column is shown at the left.</summary>
        public bool ShowIndicator { get; set; } = true;

        /// <summary>Gets or sets whether expand buttons are shown.</summary>
        public bool ShowButtons { get; set; } = true;

        /// <summary>Gets or sets whether the focused cell is framed.</summary>
        public bool ShowFocusedFrame { get; set; } = true;
    }

    /// <summary>Which menus a tree list shows.</summary>
    public class TreeListOptionsMenu
    {
        /// <summary>Gets or sets whether a right click on a header shows the column menu.</summary>
        public bool EnableColumnMenu { get; set; } = true;

        /// <summary>Gets or sets whether a right click on the footer shows its menu.</summary>
        public bool EnableFooterMenu { get; set; } = true;
    }

    /// <summary>The appearances of the parts of a tree list.</summary>
    public class TreeListAppearanceCollection
    {
        private AppearanceObject mRow = new AppearanceObject(SystemColors.WindowText, SystemColors.Window);
        private AppearanceObject mHeaderPanel = new AppearanceObject(SystemColors.ControlText, SystemColors.Control);
        private AppearanceObject mSelectedRow = new AppearanceObject(SystemColors.HighlightText, SystemColors.Highlight);
        private AppearanceObject mEmpty = new AppearanceObject(SystemColors.WindowText, SystemColors.Window);
        private AppearanceObject mHideSelectionRow = new AppearanceObject(SystemColors.WindowText, SystemColors.InactiveCaption);

        internal TreeListAppearanceCollection(EventHandler changed)
        {
            mRow.Changed += changed;
            mHeaderPanel.Changed += changed;
            mSelectedRow.Changed += changed;
            mEmpty.Changed += changed;
            mHideSelectionRow.Changed += changed;
        }

        /// <summary>Gets the appearance of the rows.</summary>
        public AppearanceObject Row { get { return mRow; } }

        /// <summary>Gets the appearance of the column headers.</summary>
        public AppearanceObject HeaderPanel { get { return mHeaderPanel; } }

        /// <summary>Gets the appearance of the focused row.</summary>
        public AppearanceObject SelectedRow { get { return mSelectedRow; } }

        /// <summary>Gets the appearance of the area below the rows.</summary>
        public AppearanceObject Empty { get { return mEmpty; } }

        /// <summary>Gets the appearance of selected rows while the tree list has no focus.</summary>
        public AppearanceObject HideSelectionRow { get { return mHideSelectionRow; } }
    }

    #endregion

    /// <summary>What is at a point of a tree list.</summary>
    public class TreeListHitInfo
    {
        internal TreeListHitInfo(HitInfoType hitInfoType, TreeListColumn column, TreeListNode node, Rectangle bounds)
        {
            HitInfoType = hitInfoType;
            Column = column;
            Node = node;
            Bounds = bounds;
        }

        /// <summary>Gets the point tested.</summary>
        public Point MousePoint { get; internal set; }

        /// <summary>Gets the part at the point.</summary>
        public HitInfoType HitInfoType { get; private set; }

        /// <summary>Gets the column at the point, or null.</summary>
        public TreeListColumn Column { get; private set; }

        /// <summary>Gets the node at the point, or null.</summary>
        public TreeListNode Node { get; private set; }

        /// <summary>Gets the bounds of the cell or header at the point.</summary>
        public Rectangle Bounds { get; private set; }
    }

    #region Event data and handlers

    /// <summary>Data of an event about a node.</summary>
    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        /// <summary>Gets the node.</summary>
        public TreeListNode Node { get; private set; }
    }

    /// <summary>Data of a node about to expand.</summary>
    public class BeforeExpandEventArgs : NodeEventArgs
    {
        private bool mCanExpand = true;

        internal BeforeExpandEventArgs(TreeListNode node) : base(node)
        {
        }

        /// <summary>Gets or sets whether the node may expand.</summary>
        public bool CanExpand { get { return mCanExpand; } set { mCanExpand = value; } }
    }

    /// <summary>Data of a node about to collapse.</summary>
    public class BeforeCollapseEventArgs : NodeEventArgs
    {
        private bool mCanCollapse = true;

        internal BeforeCollapseEventArgs(TreeListNode node) : base(node)
        {
        }

        /// <summary>Gets or sets whether the node may collapse.</summary>
        public bool CanCollapse { get { return mCanCollapse; } set { mCanCollapse = value; } }
    }

    /// <summary>Data of a change of the focused node.</summary>
    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode node) : base(node)
        {
        }
    }

    /// <summary>Data of a change of the focused column.</summary>
    public class FocusedColumnChangedEventArgs : EventArgs
    {
        internal FocusedColumnChangedEventArgs(TreeListColumn column)
        {
            Column = column;
        }

        /// <summary>Gets the column focused now.</summary>
        public TreeListColumn Column { get; private set; }
    }

    /// <summary>Data of a custom paint: the surface, the bounds and whether the default paint is skipped.</summary>
    public class CustomDrawEventArgs : EventArgs
    {
        internal CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
        }

        /// <summary>Gets the surface with its brushes.</summary>
        public GraphicsCache Cache { get; private set; }

        /// <summary>Gets the graphics to paint on.</summary>
        public Graphics Graphics { get { return Cache.Graphics; } }

        /// <summary>Gets the bounds of the element.</summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>Gets the appearance of the element.</summary>
        public AppearanceObject Appearance { get; private set; }

        /// <summary>Gets or sets whether the handler painted the element, so the default paint is skipped.</summary>
        public bool Handled { get; set; }
    }

    /// <summary>Data of the paint of a node's expand button.</summary>
    public class CustomDrawNodeButtonEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawNodeButtonEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node)
            : base(cache, bounds, appearance)
        {
            Node = node;
        }

        /// <summary>Gets the node.</summary>
        public TreeListNode Node { get; private set; }

        /// <summary>Gets whether the node is expanded.</summary>
        public bool Expanded { get { return Node.Expanded; } }
    }

    /// <summary>Data of the paint of a row indicator.</summary>
    public class CustomDrawNodeIndicatorEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawNodeIndicatorEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node)
            : base(cache, bounds, appearance)
        {
            Node = node;
        }

        /// <summary>Gets the node of the row.</summary>
        public TreeListNode Node { get; private set; }
    }

    /// <summary>Data of a node about to be focused; the focus may be refused.</summary>
    public class BeforeFocusNodeEventArgs : NodeEventArgs
    {
        private bool mCanFocus = true;

        internal BeforeFocusNodeEventArgs(TreeListNode node) : base(node)
        {
        }

        /// <summary>Gets or sets whether the node may be focused.</summary>
        public bool CanFocus { get { return mCanFocus; } set { mCanFocus = value; } }
    }

    /// <summary>Data of a change of a column.</summary>
    public class ColumnChangedEventArgs : EventArgs
    {
        internal ColumnChangedEventArgs(TreeListColumn column)
        {
            Column = column;
        }

        /// <summary>Gets the column.</summary>
        public TreeListColumn Column { get; private set; }
    }

    /// <summary>Data of a cell value changing or changed by an editor.</summary>
    public class CellValueChangedEventArgs : NodeEventArgs
    {
        /// <summary>Creates the data of the cell of the column and node.</summary>
        public CellValueChangedEventArgs(TreeListColumn column, TreeListNode node, object value) : base(node)
        {
            Column = column;
            Value = value;
        }

        internal CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : this(column, node, value)
        {
        }

        /// <summary>Gets the column.</summary>
        public TreeListColumn Column { get; private set; }

        /// <summary>Gets the value.</summary>
        public object Value { get; private set; }
    }

    /// <summary>Data of the paint of a cell.</summary>
    public class CustomDrawNodeCellEventArgs : CustomDrawEventArgs
    {
        private string mCellText;

        internal CustomDrawNodeCellEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node, TreeListColumn column, string cellText)
            : base(cache, bounds, appearance)
        {
            Node = node;
            Column = column;
            mCellText = cellText;
        }

        /// <summary>Gets the node.</summary>
        public TreeListNode Node { get; private set; }

        /// <summary>Gets the column.</summary>
        public TreeListColumn Column { get; private set; }

        /// <summary>Gets or sets the text painted in the cell.</summary>
        public string CellText { get { return mCellText; } set { mCellText = value ?? string.Empty; } }

        /// <summary>Gets the layout of the cell's editor: its bounds and text area.</summary>
        public DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo EditViewInfo { get; internal set; }
    }

    /// <summary>Data of the paint of a column header.</summary>
    public class CustomDrawColumnHeaderEventArgs : CustomDrawEventArgs
    {
        internal CustomDrawColumnHeaderEventArgs(GraphicsCache cache, AppearanceObject appearance, TreeListColumn column, HitInfoType columnType,
            HeaderObjectInfoArgs objectArgs, ObjectPainter painter, Rectangle sortShapeRect)
            : base(cache, objectArgs.Bounds, appearance)
        {
            Column = column;
            ColumnType = columnType;
            ObjectArgs = objectArgs;
            Painter = painter;
            SortShapeRect = sortShapeRect;
        }

        /// <summary>Gets the column, or null for the empty header space behind the last column.</summary>
        public TreeListColumn Column { get; private set; }

        /// <summary>Gets what is painted: a header (Column), the space behind them (BehindColumn) or a drag image (DragColumn).</summary>
        public HitInfoType ColumnType { get; private set; }

        /// <summary>Gets the bounds and state the header painter would draw.</summary>
        public HeaderObjectInfoArgs ObjectArgs { get; private set; }

        /// <summary>Gets the header painter.</summary>
        public ObjectPainter Painter { get; private set; }

        /// <summary>Gets the bounds of the sort shape.</summary>
        public Rectangle SortShapeRect { get; private set; }
    }

    /// <summary>Data of a request for a cell's editor settings.</summary>
    public class GetCustomNodeCellEditEventArgs : EventArgs
    {
        internal GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem repositoryItem)
        {
            Node = node;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        /// <summary>Gets the node.</summary>
        public TreeListNode Node { get; private set; }

        /// <summary>Gets the column.</summary>
        public TreeListColumn Column { get; private set; }

        /// <summary>Gets or sets the editor settings of the cell.</summary>
        public RepositoryItem RepositoryItem { get; set; }
    }

    /// <summary>Data of a comparison of two nodes by a column while sorting.</summary>
    public class CompareNodeValuesEventArgs : EventArgs
    {
        internal CompareNodeValuesEventArgs(TreeListColumn column, TreeListNode node1, TreeListNode node2)
        {
            Column = column;
            Node1 = node1;
            Node2 = node2;
        }

        /// <summary>Gets the column sorted by.</summary>
        public TreeListColumn Column { get; private set; }

        /// <summary>Gets the first node.</summary>
        public TreeListNode Node1 { get; private set; }

        /// <summary>Gets the second node.</summary>
        public TreeListNode Node2 { get; private set; }

        /// <summary>Gets the first node's value.</summary>
        public object NodeValue1 { get { return Node1[Column]; } }

        /// <summary>Gets the second node's value.</summary>
        public object NodeValue2 { get { return Node2[Column]; } }

        /// <summary>Gets or sets the result: below 0 puts Node1 first, above 0 Node2, 0 keeps their order. It starts at 0.</summary>
        public int Result { get; set; }
    }

    /// <summary>Where a dragged column would drop, and whether it may.</summary>
    public class DragObjectDropInfo
    {
        private int mIndex;

        internal DragObjectDropInfo(bool valid, int index)
        {
            Valid = valid;
            mIndex = index;
        }

        /// <summary>Gets or sets whether the drop is allowed.</summary>
        public bool Valid { get; set; }

        /// <summary>Gets the visible index the column would be dropped at.</summary>
        public int Index { get { return mIndex; } }
    }

    /// <summary>Data of a column dragged over a drop position.</summary>
    public class DragObjectOverEventArgs : EventArgs
    {
        internal DragObjectOverEventArgs(object dragObject, DragObjectDropInfo dropInfo)
        {
            DragObject = dragObject;
            DropInfo = dropInfo;
        }

        /// <summary>Gets what is dragged: the column.</summary>
        public object DragObject { get; private set; }

        /// <summary>Gets the drop position and whether it is allowed.</summary>
        public DragObjectDropInfo DropInfo { get; private set; }
    }

    /// <summary>Handles an event about a node.</summary>
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    /// <summary>Handles a node about to expand.</summary>
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    /// <summary>Handles a node about to collapse.</summary>
    public delegate void BeforeCollapseEventHandler(object sender, BeforeCollapseEventArgs e);
    /// <summary>Handles a change of the focused node.</summary>
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
    /// <summary>Handles a change of the focused column.</summary>
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
    /// <summary>Handles the paint of an expand button.</summary>
    public delegate void CustomDrawNodeButtonEventHandler(object sender, CustomDrawNodeButtonEventArgs e);
    /// <summary>Handles the paint of a cell.</summary>
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
    /// <summary>Handles the paint of a column header.</summary>
    public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);
    /// <summary>Handles a request for a cell's editor settings.</summary>
    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);
    /// <summary>Handles a comparison of two nodes.</summary>
    public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);
    /// <summary>Handles a column dragged over a drop position.</summary>
    public delegate void DragObjectOverEventHandler(object sender, DragObjectOverEventArgs e);
    /// <summary>Handles the paint of a row indicator.</summary>
    public delegate void CustomDrawNodeIndicatorEventHandler(object sender, CustomDrawNodeIndicatorEventArgs e);
    /// <summary>Handles a node about to be focused.</summary>
    public delegate void BeforeFocusNodeEventHandler(object sender, BeforeFocusNodeEventArgs e);
    /// <summary>Handles a change of a column.</summary>
    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);
    /// <summary>Handles a cell value changing or changed.</summary>
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    #endregion
}
