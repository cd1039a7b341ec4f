/*
 * Hosts workbook rows in a DevExpress tree list that paints its own cells, grid lines, expand
 * triangles and focus rectangle, and keeps the widths of grouped sub-columns consistent when they
 * are resized or best-fitted. The Create overrides make the control build workbook-specific column
 * collections, nodes and handlers, so other code can cast its columns and nodes to the workbook
 * types. Mouse down records a column-edge press, and mouse up turns it into width changes that are
 * reported through WorkbookColumnWidthChanged. Each cell paint raises BeforeDrawCell so
 * subscribers can change the image, flag, partial-selection shading and tooltip before drawing.
 * Bulk loads should be wrapped in a BeginUpdateAndSort/EndUpdateAndSort pair, which also drives
 * IsUpdating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils.Paint;
using DevExpress.XtraTreeList.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.Utils;

using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Formula;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class WorkbookTreeList : DevExpress.XtraTreeList.TreeList
    {
        #region "Private Data Member"

        /// <summary>
        /// Width constants shared with derived tree lists.
        /// </summary>
        protected const int mDefaultColumnWidth = 96;
        /// <summary>
        /// Pixel padding added to the measured text height to get RowHeight. It is also subtracted
        /// from the control width when columns are reset, and half of it insets each horizontal
        /// grid line from both edges.
        /// </summary>
        protected const int mRowHeightOffset = 4;
        protected const int mSortWidth = 10;
        protected TreeListType mTreeListType = TreeListType.SummaryView;

        private TreeListCellMultiSelection mCellSelection;
        private WorkbookTreeListEditHandler mEditHandler;

        protected WorkbookTreeListColumn mDescriptionColumn;
        /// <summary>
        /// Column and node of the cell under the mouse. Painting uses them to decide whether a
        /// flagged cell shows its tooltip, and UpdateHotCell only acts when they change.
        /// </summary>
        private TreeListColumn mHotColumn;
        private TreeListNode mHotNode;
        /// <summary>
        /// Column-edge resize state. It is set in OnMouseDown when a sizable edge is pressed, read
        /// by SendColumnWidthChangedEvent on mouse up, and then reset.
        /// </summary>
        private bool mColumnEdgeClicked;
        private Point mStartEdgeClickedLocation;
        /// <summary>
        /// Width of the pressed column at mouse-down. The cost and time cases add it to the sibling
        /// widths to rebuild the group's starting total.
        /// </summary>
        private int mEdgeClickedColumnWidth;
        /// <summary>
        /// Set by OnMouseDoubleClick and cleared on every mouse up. A double-click on an edge with
        /// no horizontal movement asks for a best fit instead of a drag resize.
        /// </summary>
        private bool mMousedDoubleClicked;
        private WorkbookTreeListColumn mEdgeClickedColumn;
        private ToolTipController mToolTipController;
        /// <summary>
        /// True between BeginUpdateAndSort and EndUpdateAndSort.
        /// </summary>
        protected bool mIsUpdating = false;

        #endregion

        #region "Events and Event Handler Methods"

        public event EventHandler<WorkbookColumnEventArgs> ColumnVisibleChanged;
        /// <summary>
        /// Before notifying listeners, a column that belongs to a group (any style other than
        /// Regular) has its group's right child best-fitted, because showing or hiding it can
        /// change the unit text width. The cell selection is refreshed last so it reflects the new
        /// column layout.
        /// </summary>
        public void RaiseColumnVisibleChanged(WorkbookColumnEventArgs args)
        {
            if (args.Column != null && args.Column.DisplayStyle != ColumnStyle.Regular)
            {
                BestFitUnitColumn(args.Column.Parent.RightChild);
            }
            if (this.ColumnVisibleChanged != null)
            {
                this.ColumnVisibleChanged(this, args);
            }
            this.CellSelection.Update();
        }

        public event EventHandler<WorkbookColumnEventArgs> WorkbookColumnWidthChanged;
        public void RaiseWorkbookColumnWidthChanged(WorkbookColumnEventArgs args)
        {
            if (this.WorkbookColumnWidthChanged != null)
            {
                this.WorkbookColumnWidthChanged(this, args);
            }
        }

        public event EventHandler<CellValueChangedEventArgs> WorkbookCellValueChanged;
        public void RaiseWorkbookCellValueChanged(CellValueChangedEventArgs args)
        {
            if (this.WorkbookCellValueChanged != null)
            {
                this.WorkbookCellValueChanged(this, args);
            }
        }

        public event EventHandler<BeforeDrawCellEventArgs> BeforeDrawCell;
        public void RaiseBeforeDrawCell(BeforeDrawCellEventArgs args)
        {
            if (this.BeforeDrawCell != null)
            {
                this.BeforeDrawCell(this, args);
            }
        }

        public event EventHandler<CellValueChangedEventArgs> WorkbookCellValueChanging;
        public void RaiseWorkbookCellValueChanging(CellValueChangedEventArgs args)
        {
            if (this.WorkbookCellValueChanging != null)
            {
                this.WorkbookCellValueChanging(this, args);
            }
        }

        public event EventHandler<CustomCellEditEventArgs> CustomCellEdit;
        public void RaiseCustomCellEdit(CustomCellEditEventArgs args)
        {
            if (this.CustomCellEdit != null)
            {
                this.CustomCellEdit(this, args);
            }
        }

        public event EventHandler<BeforeShowContextMenuEventArgs> BeforeShowContextMenu;
        public void RaiseBeforeShowContextMenu(BeforeShowContextMenuEventArgs args)
        {
            if (this.BeforeShowContextMenu != null)
            {
                this.BeforeShowContextMenu(this, args);
            }
        }

        public event EventHandler CellSelectionChanged;
        public void RaiseCellSelectionChanged(EventArgs args)
        {
            if (this.CellSelectionChanged != null)
            {
                this.CellSelectionChanged(this, args);
            }
        }

        public event EventHandler<WorkbookCellEventArgs> FocusedCellChanged;
        public void RaiseFocusedCellChanged(WorkbookCellEventArgs args)
        {
            if (this.FocusedCellChanged != null)
            {
                this.FocusedCellChanged(this, args);
            }
        }

        #endregion

        #region "Public Properties"

        public virtual System.Drawing.Font RowFont
        {
            // Write-only. Row and header fonts change together, then the row height is measured
            // again from the new font and the header height is taken from the recalculated view
            // info.
            set
            {
                this.Appearance.Row.Font = value;
                this.Appearance.HeaderPanel.Font = value;
                this.RowHeight = this.GetTreeListRowHeight(this);
                this.ColumnPanelRowHeight = this.ViewInfo.ColumnPanelHeight;
            }
        }

        public TreeListCellMultiSelection CellSelection
        {
            get
            {
                return this.mCellSelection;
            }
        }

        public WorkbookTreeListEditHandler EditHandler
        {
            get
            {
                return this.mEditHandler;
            }
        }

        public bool CanCopy
        {
            get
            {
                return this.EditHandler.CanCopy;
            }
        }

        public TreeListType TreeListType
        {
            get
            {
                return this.mTreeListType;
            }
        }

        public WorkbookTreeListColumn DescriptionColumn
        {
            get
            {
                return this.mDescriptionColumn;
            }
        }

        public bool IsUpdating
        {
            get
            {
                return mIsUpdating;
            }
        }
        #endregion

        #region "Public Methods"

        /// <summary>
        /// Returns null instead of throwing when the control refuses to append, for example during
        /// a state where AppendNode raises InvalidOperationException. The cast succeeds because
        /// CreateNode always builds WorkbookTreeListNode.
        /// </summary>
        public WorkbookTreeListNode AddNode(WorkbookTreeListNode parentNode, object[] cells)
        {
            WorkbookTreeListNode node = null;
            try
            {
                node = this.AppendNode(cells, parentNode) as WorkbookTreeListNode;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            return node;
        }

        /// <summary>
        /// Empty in this class. Derived tree lists rebuild their columns here for the given usable
        /// width, which is the control width minus the row padding.
        /// </summary>
        public virtual void ResetColumns(int width)
        {

        }

        /// <summary>
        /// The selection is cleared before the nodes so it never refers to removed nodes. Sorting
        /// is then cleared, and the columns are rebuilt.
        /// </summary>
        public void Clear()
        {
            this.mCellSelection.InternalClear();
            this.Nodes.Clear();
            this.ClearSorting();
            this.ResetColumns(this.Width - mRowHeightOffset);
        }

        /// <summary>
        /// Filters out any column that is not a WorkbookTreeListColumn and keeps collection order.
        /// The result is a new list, so changing it does not affect the control.
        /// </summary>
        public IList<WorkbookTreeListColumn> GetColumns()
        {
            IList<WorkbookTreeListColumn> columns = new List<WorkbookTreeListColumn>();
            foreach (TreeListColumn column in this.Columns)
            {
                WorkbookTreeListColumn workbookColumn = column as WorkbookTreeListColumn;
                if (workbookColumn != null)
                {
                    columns.Add(workbookColumn);
                }
            }
            return columns;
        }

        public IList<WorkbookTreeListColumn> GetVisibleColumns()
        {
            IList<WorkbookTreeListColumn> columns = new List<WorkbookTreeListColumn>();
            foreach (TreeListColumn column in this.VisibleColumns)
            {
                WorkbookTreeListColumn workbookColumn = column as WorkbookTreeListColumn;
                if (workbookColumn != null)
                {
                    columns.Add(workbookColumn);
                }
            }
            return columns;
        }

        /// <summary>
        /// Scrolls so the given number of leading left- or none-positioned columns are hidden. The
        /// index is clamped to 0..VisibleColumns.Count-1, and anything at or below zero scrolls
        /// fully left, including the case of an empty list, which clamps to -1.
        /// </summary>
        public void ScrollColumns(int newValue)
        {
            newValue = newValue > 0 ? newValue : 0;
            newValue = newValue < this.VisibleColumns.Count ? newValue : this.VisibleColumns.Count - 1;

            if (newValue <= 0)
            {
                this.LeftCoord = 0;
                return;
            }

            int newLeftCoord = 0;
            foreach (TreeListColumn column in this.VisibleColumns)
            {
                WorkbookTreeListColumn wbGridColumn = column as WorkbookTreeListColumn;
                if (wbGridColumn != null)
                {
                    // Only left or unpositioned columns count as scroll steps. A grouped column
                    // advances by its parent's full width, so each group moves as one unit.
                    // Example: a request of 2 with widths 96 and 120 gives LeftCoord 216.
                    if (wbGridColumn.Position == ColumnPosition.Left || wbGridColumn.Position == ColumnPosition.None)
                    {
                        int width = wbGridColumn.Width;
                        if (wbGridColumn.DisplayStyle != ColumnStyle.Regular)
                        {
                            width = wbGridColumn.Parent.Width;
                        }
                        newLeftCoord += width;
                        newValue -= 1;
                        if (newValue <= 0)
                        {
                            break;
                        }
                    }
                }
            }
            this.LeftCoord = newLeftCoord;
        }
        /// <summary>
        /// Sums every visible column width. When all columns fit, the result is 0. Otherwise the
        /// hidden pixel width is converted to a column-step count by GetScrollBarValue.
        /// </summary>
        public int GetScrollBarMaxValue()
        {
            int gridVisibleWidth = this.ClientWidth;
            int gridWidth = 0;
            foreach (TreeListColumn column in this.VisibleColumns)
            {
                gridWidth += column.Width;
            }
            if (gridVisibleWidth >= gridWidth )
            {
                return 0;
            }
            else
            {
                int hiddenWidth = gridWidth - gridVisibleWidth;
                return this.GetScrollBarValue(hiddenWidth);
            }
        }

        #endregion

        #region "Public Method"

        /// <summary>
        /// Converts the current horizontal pixel offset into the same column-step units that
        /// ScrollColumns accepts.
        /// </summary>
        public int CalcScrollBarValue()
        {
            return GetScrollBarValue(this.LeftCoord);
        }

        #endregion

        #region "Override Virtual Method"

        protected override TreeListColumnCollection CreateColumns()
        {
            return new WorkbookTreeListColumnColleciton(this);
        }

        protected override TreeListNode CreateNode(int nodeID, TreeListNodes owner)
        {
            return new WorkbookTreeListNode(nodeID, owner);
        }

        protected override TreeListHandler CreateHandler()
        {
            return new WorkbookTreeListHandler(this);
        }

        /// <summary>
        /// The first column gets one extra row height of width on top of the base best fit.
        /// </summary>
        protected override int CalcColumnBestWidth(TreeListColumn column)
        {
            int width = base.CalcColumnBestWidth(column);

            if (column.AbsoluteIndex == 0)
            {
                width += this.RowHeight;
            }
            return width;
        }

        public void PasteToEditor(string text)
        {
            this.EditHandler.PasteToEditor(text);
        }

        public void CopyFromEditor()
        {
            this.EditHandler.CopyFromEditor();
        }

        /// <summary>
        /// Must be paired with EndUpdateAndSort. Painting and sorting are both suspended, and
        /// IsUpdating reports true until the matching end call.
        /// </summary>
        public void BeginUpdateAndSort()
        {
            mIsUpdating = true;
            this.BeginUpdate();
            this.BeginSort();
        }

        public void EndUpdateAndSort()
        {
            EndUpdateAndSort(false);
        }

        /// <summary>
        /// The optional best fit runs before EndSort/EndUpdate, so the width changes it raises
        /// happen while updates are still suspended. IsUpdating is cleared only after both end
        /// calls.
        /// </summary>
        public void EndUpdateAndSort(bool bestFitUnitColum)
        {
            if (bestFitUnitColum)
            {
                BestFitUnitColumn();
            }
            this.EndSort();
            this.EndUpdate();
            mIsUpdating = false;
        }

        #endregion

        #region "Constructor and Destructor"

        /// <summary>
        /// Options are set first. RowFont is assigned before the selection and edit handler are
        /// created, because its setter measures text with CreateGraphics and reads ViewInfo.
        /// ResetColumns runs last. Because it is virtual, a derived override runs here before the
        /// derived constructor body.
        /// </summary>
        public WorkbookTreeList(string name, TreeListType type, int width)
        {
            this.Name = name;
            this.mTreeListType = type;
            this.Dock = DockStyle.Fill;
            this.Width = width;

            // Horizontal scrolling is driven through ScrollColumns and LeftCoord instead of a
            // built-in scroll bar.
            this.HorzScrollVisibility = ScrollVisibility.Never;
            this.OptionsBehavior.KeepSelectedOnClick = false;

            this.OptionsBehavior.Editable = false;
            this.OptionsBehavior.UseTabKey = true;
            this.OptionsBehavior.AutoSelectAllInEditor = true;
            this.OptionsBehavior.CloseEditorOnLostFocus = true;
            this.OptionsBehavior.MoveOnEdit = false;
            this.OptionsBehavior.ImmediateEditor = false;
            this.OptionsBehavior.AllowExpandOnDblClick = false;
            this.OptionsBehavior.ShowToolTips = false;

            this.OptionsSelection.MultiSelect = false;
            this.OptionsSelection.EnableAppearanceFocusedCell = true;
            this.OptionsSelection.EnableAppearanceFocusedRow = false;

            this.OptionsView.AutoWidth = false;
            this.OptionsView.ShowHorzLines = false;
            this.OptionsView.ShowVertLines = false;
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.ShowButtons = true;
            this.OptionsView.ShowFocusedFrame = true;
            this.TreeLineStyle = LineStyle.Percent50;

            this.OptionsMenu.EnableColumnMenu = false;
            this.Appearance.SelectedRow.BackColor = Color.Transparent;
            this.ShowButtonMode = ShowButtonModeEnum.ShowForFocusedCell;

            // These handlers replace the default drawing of cells and node buttons, block column
            // drops and route editor selection and sorting through this class.
            this.CustomDrawNodeButton += new CustomDrawNodeButtonEventHandler(WorkbookTreeList_CustomDrawNodeButton);
            this.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(WorkbookTreeList_CustomDrawNodeCell);
            this.DragObjectOver += new DragObjectOverEventHandler(WorkbookTreeList_DragObjectOver);
            this.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(WorkbookTreeList_GetCustomNodeCellEdit);
            this.CompareNodeValues += new CompareNodeValuesEventHandler(WorkbookTreeList_CompareNodeValues);
            this.ShownEditor += new EventHandler(WorkbookTreeList_ShownEditor);

            this.RowFont = SystemFonts.DefaultFont;
            this.mCellSelection = new TreeListCellMultiSelection(this);
            this.mEditHandler = new WorkbookTreeListEditHandler(this);

            // Shows override-flag tooltips for the hot cell. It is separate from the built-in
            // tooltips, which are turned off above.
            this.mToolTipController = new ToolTipController(new System.ComponentModel.Container());
            this.mToolTipController.Appearance.BackColor = Color.LightGoldenrodYellow;

            this.ResetColumns(this.Width - mRowHeightOffset);
        }

        /// <summary>
        /// Handlers attached in the constructor are detached only when disposing is true. The
        /// public events are cleared on every call so subscribers are no longer referenced.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CustomDrawNodeButton -= new CustomDrawNodeButtonEventHandler(WorkbookTreeList_CustomDrawNodeButton);
                this.CustomDrawNodeCell -= new CustomDrawNodeCellEventHandler(WorkbookTreeList_CustomDrawNodeCell);
                this.DragObjectOver -= new DragObjectOverEventHandler(WorkbookTreeList_DragObjectOver);
                this.CustomNodeCellEdit -= new GetCustomNodeCellEditEventHandler(WorkbookTreeList_GetCustomNodeCellEdit);
            }
            this.ColumnVisibleChanged = null;
            this.WorkbookColumnWidthChanged = null;
            this.WorkbookCellValueChanged = null;
            this.WorkbookCellValueChanging = null;
            this.CustomCellEdit = null;
            this.BeforeDrawCell = null;
            this.BeforeShowContextMenu = null;
            base.Dispose(disposing);
        }
        #endregion

        #region "Event Handling Methods"

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
                // Grid lines and the focus rectangle are drawn after the base paint so they appear
                // on top of the cells.
                base.OnPaint(e);
                this.DrawGridLine(e.Graphics);
            }
            catch (NullReferenceException)
            {
                //Don't know your column or treeListNode for whatever reason
            }
        }
        /// <summary>
        /// ContextMenuStrip is cleared on every press so that a right click shows only the menu a
        /// BeforeShowContextMenu subscriber supplies. Clicking empty space drops focus.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.ContextMenuStrip = null;
            base.OnMouseDown(e);
            TreeListHitInfo hitInfo = this.CalcHitInfo(e.Location);
            if (hitInfo == null)
            {
                return;
            }

            if (hitInfo.HitInfoType == HitInfoType.Empty)
            {
                this.FocusedColumn = null;
                this.FocusedNode = null;
            }

            if (e.Button == MouseButtons.Left ||
                e.Button == MouseButtons.Middle)
            {
                this.LeftMouseDown(hitInfo);
            }
            else if (e.Button == MouseButtons.Right)
            {
                this.RightMouseDown(hitInfo);
            }

            WorkbookTreeListColumn column = hitInfo.Column as WorkbookTreeListColumn;
            // A press on the edge of a sizable column starts a resize. Its start point and width
            // are recorded so that mouse up can compute the drag offset and the group's original
            // total.
            if (hitInfo.HitInfoType == HitInfoType.ColumnEdge &&
                column != null &&
                column.OptionsColumn.AllowSize)
            {
                mColumnEdgeClicked = true;
                mStartEdgeClickedLocation = e.Location;
                mEdgeClickedColumn = column;
                mEdgeClickedColumnWidth = mEdgeClickedColumn.Width;
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            mMousedDoubleClicked = true;
        }

        /// <summary>
        /// The width change is reported before the edge-press state is reset, because
        /// SendColumnWidthChangedEvent reads that state.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.SendColumnWidthChangedEvent(e);
            mColumnEdgeClicked = false;
            mStartEdgeClickedLocation = new Point(-1, -1);
            mEdgeClickedColumn = null;
            mMousedDoubleClicked = false;
        }
        /// <summary>
        /// Tracks the cell under the cursor so the hot cell can show its tooltip and be repainted.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            TreeListHitInfo hitInfo = this.CalcHitInfo(e.Location);
            if (hitInfo == null)
            {
                return;
            }
            UpdateHotCell(hitInfo.Column, hitInfo.Node);
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Draws horizontal lines every RowHeight, starting one row below the header, from the
        /// header bottom down to Bottom, inset by 2 pixels on each side. When the OS minor version
        /// number is 1 or more, the header height used for placement is increased by one pixel.
        /// </summary>
        private void DrawGridLine(Graphics g)
        {
            using (Pen pen = new Pen(TakeoffUISettings.Colors.DefaultBorderColor))
            {
                int minorVersion = System.Environment.OSVersion.Version.Minor;
                int columnPanelHeight = this.ViewInfo.ColumnPanelHeight;
                if (minorVersion >= 1)
                {
                    columnPanelHeight = columnPanelHeight + 1;
                }

                int rowHeight = this.RowHeight;
                int bodyTop = this.ClientRectangle.Top + columnPanelHeight + rowHeight;

                for (int line = bodyTop; line < this.Bottom; line += this.RowHeight)
                {
                    g.DrawLine(pen, new Point(this.Left + mRowHeightOffset/2, line), new Point(this.Right - mRowHeightOffset/2, line));
                }

                int lastColumnXPos = 1;

                VisibleColumnsList visibleColumns = this.VisibleColumns;
                ColumnsInfo columnsInformation = this.ViewInfo.ColumnsInfo;
                for (int i = 0; i < visibleColumns.Count; i++)
                {
                    // Each vertical line sits one pixel right of a visible column's right edge,
                    // shifted left by EmptyArea.X. It runs from below the header down to the
                    // control bottom.
                    lastColumnXPos = columnsInformation[visibleColumns[i]].Bounds.Right - this.ViewInfo.EmptyArea.X + 1;
                    g.DrawLine(pen, new Point(lastColumnXPos, this.Top + columnPanelHeight), new Point(lastColumnXPos, this.Bottom));
                }

                this.DrawFocusRectangle(g);
            }
        }

        /// <summary>
        /// Draws the focus frame from CellSelection, not from the built-in focus. It does nothing
        /// when the focused row or cell has no view info, for example when it is scrolled out of
        /// view.
        /// </summary>
        private void DrawFocusRectangle(Graphics g)
        {
            if (CellSelection.FocusedColumn != null && CellSelection.FocusedNode != null)
            {
                RowInfo rowInfo = this.ViewInfo.RowsInfo[CellSelection.FocusedNode];
                if (rowInfo == null) return;
                CellInfo cellInfo = rowInfo[CellSelection.FocusedColumn];
                if (cellInfo == null) return;
                XPaint.Graphics.DrawFocusRectangle(g, cellInfo.Bounds, Color.Black, Color.White);
            }
        }

        private void DrawCellPicture(Graphics g, Color color, Rectangle pictureBounds)
        {
            using (Brush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, pictureBounds);
            }
            using (Pen borderPen = new Pen(Color.White))
            {
                g.DrawRectangle(borderPen, pictureBounds);
            }
        }

        /// <summary>
        /// A grouped column draws its header in the Normal state unless the mouse is inside that
        /// header, so hot or pressed shading shows only on the header under the cursor.
        /// </summary>
        protected void DrawHeaderBackground(CustomDrawColumnHeaderEventArgs e, Rectangle defaultBounds, ObjectState state, HeaderPositionKind pos)
        {
            WorkbookTreeListColumn column = e.Column as WorkbookTreeListColumn;
            if (column != null && column.DisplayStyle != ColumnStyle.Regular && !defaultBounds.Contains(this.PointToClient(Control.MousePosition)))
            {
                state = ObjectState.Normal;
            }
            HeaderObjectInfoArgs li = new HeaderObjectInfoArgs();
            li.Bounds = defaultBounds;
            li.State = state;
            li.Cache = e.Cache;
            li.HeaderPosition = pos;
            e.Painter.DrawObject(li);
        }

        /// <summary>
        /// No arrow is drawn when the column or its group disallows sorting. Descending uses the
        /// same image rotated 180 degrees.
        /// </summary>
        protected void DrawSortShape(CustomDrawColumnHeaderEventArgs e, Rectangle shapeRect, SortOrder order)
        {

            WorkbookTreeListColumn column = e.Column as WorkbookTreeListColumn;
            if (column == null)
            {
                return;
            }
            if (!column.OptionsColumn.AllowSort || (column.Parent != null && !column.Parent.AllowSort))
            {
                return;
            }
            if (order == SortOrder.Ascending)
            {
                e.Graphics.DrawImage(Autodesk.Takeoff.Workbook.Properties.Resources.IMG_WB_Sort, shapeRect);
            }
            else if (order == SortOrder.Descending)
            {
                Image sortImage = Autodesk.Takeoff.Workbook.Properties.Resources.IMG_WB_Sort;
                if (sortImage != null)
                {
                    sortImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    e.Graphics.DrawImage(sortImage, shapeRect);
                }
            }
        }

        /// <summary>
        /// Outlines the handler's current drag target with a 2-pixel black rectangle when the
        /// handler has one.
        /// </summary>
        protected void DrawDragColumnRect(Graphics g)
        {
            WorkbookTreeListHandler handler = this.Handler as WorkbookTreeListHandler;
            if (handler != null)
            {
                if (!handler.DragColumnRect.IsEmpty)
                {
                    using (Pen p = new Pen(Color.Black, 2))
                    {
                        g.DrawRectangle(p, handler.DragColumnRect);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the expand button with a filled triangle in a 9x9-pixel area. An expanded node
        /// points down, a collapsed one points right, and a node without children gets nothing.
        /// </summary>
        protected void DrawNodeButton(CustomDrawNodeButtonEventArgs e, Brush b)
        {
            if (e == null)
            {
                return;
            }
            Point[] points;
            if (e.Node.HasChildren && e.Node.Expanded)
            {
                points = new Point[] { 
                        new Point(e.Bounds.X + 1, e.Bounds.Y + 1), 
                        new Point(e.Bounds.X + 9, e.Bounds.Y + 1), 
                        new Point(e.Bounds.X + 5, e.Bounds.Y + 9)};
                e.Graphics.FillPolygon(b, points);
            }
            else if (e.Node.HasChildren)
            {
                points = new Point[]{ 
                            new Point(e.Bounds.X + 1, e.Bounds.Y + 1), 
                            new Point(e.Bounds.X + 1, e.Bounds.Y + 9), 
                            new Point(e.Bounds.X + 9, e.Bounds.Y + 5)};
                e.Graphics.FillPolygon(Brushes.Black, points);
            }
        }

        /// <summary>
        /// The image square is RowHeight-4 on a side, placed 2 pixels in from the top-left corner,
        /// and clipped to the cell's right edge. The text area starts after it and is shrunk by 1
        /// pixel on every side. Example: RowHeight 20 and a cell at X=100 that is 96 wide give a
        /// 16x16 image at X=102 and text from X=117, 78 wide.
        /// </summary>
        private void GetCellBounds(Rectangle bounds, bool showImage, out Rectangle imageBounds, out Rectangle textBounds)
        {
            Point point = new Point(bounds.X + 2, bounds.Y + 2);
            Size size = new Size();
            if (showImage)
            {
                int imageWidth = this.RowHeight - 4;
                int width = imageWidth;
                if (point.X + imageWidth > bounds.Right)
                {
                    width = bounds.Right - point.X;
                    if (width < 0)
                    {
                        width = 0;
                    }
                }
                size = new Size(width, imageWidth);

                textBounds = bounds;
                textBounds.Offset(imageWidth, 0);
                textBounds.Width -= imageWidth;
            }
            else
            {
                textBounds = bounds;
            }
            imageBounds = new Rectangle(point, size);
            textBounds.Inflate(-1, -1);
        }

        /// <summary>
        /// Green 4-pixel triangle in the cell's top-right corner.
        /// </summary>
        protected void DrawOverrideFlag(CustomDrawNodeCellEventArgs e)
        {
            Point p = new Point(e.Bounds.Right, e.Bounds.Top);
            Point p1 = p; p1.Offset(-4, 0);
            Point p2 = p; p2.Offset(0, 4);
            Point[] points = new Point[] { p1, p, p2 };
            XPaint.Graphics.FillPolygon(e.Graphics, Brushes.Green, points);
        }

        /// <summary>
        /// Red 4-pixel triangle in the cell's top-left corner.
        /// </summary>
        protected void DrawErrorFlag(CustomDrawNodeCellEventArgs e)
        {
            Point p = new Point(e.Bounds.Left, e.Bounds.Top);
            Point p1 = p; p1.Offset(4, 0);
            Point p2 = p; p2.Offset(0, 4);
            Point[] points = new Point[] { p, p1, p2 };
            XPaint.Graphics.FillPolygon(e.Graphics, Brushes.Red, points);
        }

        /// <summary>
        /// Puts the hint 4 pixels right of the cell and one cell height plus 4 pixels above it, in
        /// screen coordinates.
        /// </summary>
        protected void DrawToolTip(CustomDrawNodeCellEventArgs e, string toolTip)
        {
            Point p = this.PointToScreen(e.Bounds.Location);
            p.X = p.X + e.Bounds.Width + 4;
            p.Y = p.Y - (e.Bounds.Height + 4);
            mToolTipController.ShowHint(toolTip, p);
        }

        /// <summary>
        /// Acts only when the hovered cell changes. It hides any open hint and repaints the new hot
        /// cell so its tooltip can be shown again. Passing nulls clears the hot cell.
        /// </summary>
        private void UpdateHotCell(TreeListColumn column, TreeListNode node)
        {
            if (column != mHotColumn || mHotNode != node)
            {
                mHotColumn = column;
                mHotNode = node;
                mToolTipController.HideHint();
                this.InvalidateCell(mHotNode, mHotColumn);
            }
        }

        #endregion

        #region "Event Handler Methods"

        protected virtual void WorkbookTreeList_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
        {
            this.DrawNodeButton(e, System.Drawing.Brushes.Black);	//for toggle button
            e.Handled = true;
        }

        /// <summary>
        /// Hovering stops counting while an editor is open, which hides any tooltip.
        /// </summary>
        void WorkbookTreeList_ShownEditor(object sender, EventArgs e)
        {
            UpdateHotCell(null, null);
        }

        /// <summary>
        /// Draws every workbook cell by hand and marks the event handled. Cells whose node or
        /// column is not a workbook type fall back to default drawing.
        /// </summary>
        void WorkbookTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            WorkbookTreeListNode wbNode = e.Node as WorkbookTreeListNode;
            WorkbookTreeListColumn wbColumn = e.Column as WorkbookTreeListColumn;
            if (wbNode == null || wbColumn == null)
            {
                return;
            }

            bool hot = wbNode == mHotNode && wbColumn == mHotColumn;
            // Defaults for the image and flag come from the node. BeforeDrawCell subscribers may
            // change them, and the resulting flag state is stored back on the node.
            BeforeDrawCellEventArgs beforeDrawEvent = new BeforeDrawCellEventArgs(wbColumn, wbNode, hot);
            beforeDrawEvent.ShowImage = wbNode.ShowImage(wbColumn.AbsoluteIndex);
            beforeDrawEvent.ShowFlag = wbNode.ShowFlag(wbColumn.AbsoluteIndex);
            beforeDrawEvent.ShowPartialSelected = false;
            this.RaiseBeforeDrawCell(beforeDrawEvent);
            wbNode.SetCellFlag(wbColumn.AbsoluteIndex, beforeDrawEvent.ShowFlag);

            bool cellSelected = wbNode.CellSelected(wbColumn.AbsoluteIndex);
            bool focusedCell = (wbNode == this.CellSelection.FocusedNode && 
                                wbColumn == this.CellSelection.FocusedColumn);

            string text = e.CellText;
            // Line breaks are removed so the text renders on a single line.
            text = text.Replace("\n", string.Empty);

            // The column's FontStyle is applied to the row font. This font is disposed at the end
            // of the method.
            Font font = new Font(e.Appearance.Font, wbColumn.FontStyle);
            Graphics g = e.Graphics;
            
            Rectangle imageBounds;
            Rectangle textBounds;
            GetCellBounds(e.Bounds, beforeDrawEvent.ShowImage, out imageBounds, out textBounds);
            System.Drawing.Size fontSize =  TextRenderer.MeasureText(g, text, font, textBounds.Size, wbColumn.TextFormatFlags);
            
            // Centers the text vertically. Example: a text area 18 high with text measured 14 high
            // moves down by 2.
            if (fontSize.Height < textBounds.Height)
            {
                //Set the TextRender Bound portionately in the middile.
                int offset = (textBounds.Height - fontSize.Height);
                textBounds.Y += offset/2;
            }

            // With alternate filling, the image rectangle inside the cell is excluded from the
            // background fill. The colour swatch drawn later therefore sits on an unfilled area.
            GraphicsPath background = new GraphicsPath();
            background.FillMode = FillMode.Alternate;
            background.AddRectangle(imageBounds);
            background.AddRectangle(e.Bounds);
            background.CloseFigure();

            // Background priority: full selection highlight, then partial-selection shading
            // requested by a subscriber, then the normal row brush.
            if (cellSelected)
            {
                g.FillRegion(new SolidBrush(TakeoffUISettings.Colors.Highlight), new Region(background));
            }
            else if (beforeDrawEvent.ShowPartialSelected)
            {
                using (System.Drawing.SolidBrush brush = new SolidBrush(TakeoffUISettings.Colors.PartialSelection))
                {
                    g.FillRegion(brush, new Region(background));
                }
            }
            else
            {
                g.FillRegion(this.Appearance.Row.GetBackBrush(e.Cache), new Region(background));
            }

            if (beforeDrawEvent.ShowImage)
            {
                DrawCellPicture(g, wbNode.GetImageColor(wbColumn.AbsoluteIndex), imageBounds);
            }

            // Override and error corner flags are not drawn on the focused cell.
            if (beforeDrawEvent.ShowFlag && !focusedCell)
            {
                DrawOverrideFlag(e);
            }

            if (wbNode.CellDataError(wbColumn.AbsoluteIndex) && !focusedCell)
            {
                DrawErrorFlag(e);
            }

            // The tooltip appears only while the mouse is over a flagged cell, using the text a
            // BeforeDrawCell subscriber supplied.
            if (hot && beforeDrawEvent.ShowFlag)
            {
                DrawToolTip(e, beforeDrawEvent.ToolTip);
            }

            if (cellSelected)
            {
                TextRenderer.DrawText(g, text, font, textBounds, TakeoffUISettings.Colors.HighlightText, wbColumn.TextFormatFlags);
            }
            else
            {
                TextRenderer.DrawText(g, text, font, textBounds, this.Appearance.Row.ForeColor, wbColumn.TextFormatFlags);
            }

            font.Dispose();
            e.Handled = true;
        }

        void WorkbookTreeList_DragObjectOver(object sender, DragObjectOverEventArgs e)
        {
            // Prevent column from droping on other column but can change the column order
            e.DropInfo.Valid = false;
        }

        /// <summary>
        /// Raises CustomCellEdit only for the focused cell, passing the editor DevExpress proposed
        /// for it. Nothing is raised when either the event's cell or the focused cell is
        /// incomplete.
        /// </summary>
        void WorkbookTreeList_GetCustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Node == null || e.Column == null || this.FocusedNode == null || this.FocusedColumn == null)
            {
                return;
            }

            if (e.Node == this.FocusedNode && e.Column == this.FocusedColumn)
            {
                CustomCellEditEventArgs wbCE = new CustomCellEditEventArgs(e.Column as WorkbookTreeListColumn, e.Node as WorkbookTreeListNode, e.RepositoryItem);
                this.RaiseCustomCellEdit(wbCE);
            }
        }

        /// <summary>
        /// Sorts cell values in natural string order. Values that are not strings reach the
        /// comparer as null because of the as-casts.
        /// </summary>
        protected virtual void WorkbookTreeList_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            string strValue1 = e.NodeValue1 as string;
            string strValue2 = e.NodeValue2 as string;                
            e.Result = (int)Autodesk.Takeoff.Utilities.Common.NaturalOrderStringComparer.CompareStrings(strValue1, strValue2);
        }

        /// <summary>
        /// Numeric comparison for derived sorts. If either value is null or does not parse as a
        /// double, the result is 0, so such rows compare as equal. Example: "10" against "9" gives
        /// 1.
        /// </summary>
        protected int CompareDecimalNode(object cellValue1, object cellValue2)
        {
            if (cellValue1 == null || cellValue2 == null)
            {
                return 0;
            }
            double double1 = 0;
            double double2 = 0;
            if (double.TryParse(cellValue1.ToString(), out double1) && double.TryParse(cellValue2.ToString(), out double2))
            {
                if (double1 > double2)
                {
                    return 1;
                }
                else if (double1 < double2)
                {
                    return -1;
                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Row height is the measured height of "Yy" in the given list's row font plus the 4-pixel
        /// padding, converted to an int. Example: 15.6 becomes 20.
        /// </summary>
        protected int GetTreeListRowHeight(DevExpress.XtraTreeList.TreeList treeList)
        {
            int rowHeight = -1;
            using (Graphics graph = this.CreateGraphics())
            {
                rowHeight = Convert.ToInt32(graph.MeasureString("Yy", treeList.Appearance.Row.Font).Height + mRowHeightOffset);
            }
            return rowHeight;
        }

        /// <summary>
        /// Counts leading left or unpositioned columns, with groups measured at their full width,
        /// until the given pixel length is used up, including the column where it runs out.
        /// Example: 150 over widths 100 and 100 gives 2, and exactly 100 gives 1. A length of zero
        /// or less gives 0.
        /// </summary>
        private int GetScrollBarValue(int scrollLength)
        {
            if (scrollLength <= 0)
            {
                return 0;
            }
            int value = 0;
            for (int i = 0; i < this.VisibleColumns.Count; i++)
            {
                WorkbookTreeListColumn column = this.VisibleColumns[i] as WorkbookTreeListColumn;
                if (column != null)
                {
                    if (column.Position == ColumnPosition.None || column.Position == ColumnPosition.Left)
                    {
                        int width = column.Width;
                        if (column.DisplayStyle != ColumnStyle.Regular)
                        {
                            width = column.Parent.Width;
                        }
                        scrollLength -= width;
                        if (scrollLength <= 0)
                        {
                            break;
                        }
                        value += 1;
                    }
                }
            }
            return value += 1;
        }
        #endregion

        #region Mouse Event Handler

        /// <summary>
        /// Clicking a child cell repaints its parent row so the parent's appearance can follow the
        /// new focus.
        /// </summary>
        private void LeftMouseDown(TreeListHitInfo hitInfo)
        {
            WorkbookTreeListNode node = hitInfo.Node as WorkbookTreeListNode;
            if (node != null && hitInfo.HitInfoType == HitInfoType.Cell)
            {
                if (node.ParentNode != null)
                {
                    this.InvalidateNode(node.ParentNode);
                }
            }
        }

        /// <summary>
        /// Asks subscribers for a menu for a cell or for a column header. For any other hit the
        /// menu stays null, as cleared in OnMouseDown. Opening the menu clears the hot cell, which
        /// hides the tooltip.
        /// </summary>
        private void RightMouseDown(TreeListHitInfo hitInfo)
        {
            if (hitInfo.HitInfoType == HitInfoType.Cell)
            {
                BeforeShowContextMenuEventArgs args = new BeforeShowContextMenuEventArgs(this.ContextMenuStrip, SourceControl.TreeListCell);
                this.RaiseBeforeShowContextMenu(args);
                this.ContextMenuStrip = args.ContextMenuStrip;
            }
            else if (hitInfo.HitInfoType == HitInfoType.ColumnButton || hitInfo.HitInfoType == HitInfoType.Column)
            {
                BeforeShowContextMenuEventArgs args = new BeforeShowContextMenuEventArgs(this.ContextMenuStrip, SourceControl.TreeListColumn);
                this.RaiseBeforeShowContextMenu(args);
                this.ContextMenuStrip = args.ContextMenuStrip;
            }

            if(this.ContextMenuStrip != null)
            {
                this.ContextMenuStrip.Opening += delegate(object sender, CancelEventArgs e)
                {
                    UpdateHotCell(null, null);
                };
            }
        }

        /// <summary>
        /// Turns a column-edge drag into width changes. A Regular column only reports itself.
        /// Grouped columns are resized according to their left child's style. A double-click on the
        /// edge with no horizontal movement best-fits the group instead.
        /// </summary>
        protected void SendColumnWidthChangedEvent(MouseEventArgs e)
        {
            if (!mColumnEdgeClicked || mEdgeClickedColumn == null)
            {
                return;
            }

            bool isDoubleClicked = false;

            if (e.Location.X == mStartEdgeClickedLocation.X && mMousedDoubleClicked)
            {
                isDoubleClicked = true;
            }

            int widthOffset = e.Location.X - mStartEdgeClickedLocation.X;

            if (mEdgeClickedColumn.DisplayStyle == ColumnStyle.Regular)
            {
                WorkbookColumnEventArgs args = new WorkbookColumnEventArgs(mEdgeClickedColumn);
                this.RaiseWorkbookColumnWidthChanged(args);
                return;
            }

            WorkbookTreeListColumn leftColumn = mEdgeClickedColumn.Parent.LeftChild;
            WorkbookTreeListColumn middleColumn = mEdgeClickedColumn.Parent.MiddleChild;
            WorkbookTreeListColumn rightColumn = mEdgeClickedColumn.Parent.RightChild;

            if (leftColumn == null || rightColumn == null)
            {
                return;
            }

            // Quantity and dimension groups: the left child takes the drag offset but never drops
            // below its MinWidth, and the right child is reset to its best width.
            if (leftColumn.DisplayStyle == ColumnStyle.Quantity || leftColumn.DisplayStyle == ColumnStyle.Dimension)
            {
                int newWidth = leftColumn.Width + widthOffset;
                rightColumn.Width = this.CalcColumnBestWidth(rightColumn);
                leftColumn.Width = newWidth > leftColumn.MinWidth ? newWidth : leftColumn.MinWidth;
                if (isDoubleClicked)
                {
                    leftColumn.Width = this.CalcColumnBestWidth(leftColumn);
                }
                WorkbookColumnEventArgs wbArgs1 = new WorkbookColumnEventArgs(leftColumn);
                this.RaiseWorkbookColumnWidthChanged(wbArgs1);
            }
            else if (leftColumn.DisplayStyle == ColumnStyle.Cost)
            {
                int originalWidth = mEdgeClickedColumnWidth + leftColumn.Width;
                int minWidth = rightColumn.MinWidth > leftColumn.MinWidth ? rightColumn.MinWidth : leftColumn.MinWidth;
                int newWidth = (originalWidth + widthOffset) / 2;
                newWidth = newWidth > minWidth ? newWidth : minWidth;
                rightColumn.Width = newWidth;
                leftColumn.Width = newWidth;
                if (isDoubleClicked)
                {
                    rightColumn.Width = this.CalcColumnBestWidth(rightColumn);
                    leftColumn.Width = this.CalcColumnBestWidth(leftColumn);
                    if (rightColumn.Width > leftColumn.Width)
                    {
                        leftColumn.Width = rightColumn.Width;
                    }
                    else if (rightColumn.Width < leftColumn.Width)
                    {
                        rightColumn.Width = leftColumn.Width;
                    }
                }
                WorkbookColumnEventArgs wbArgs1 = new WorkbookColumnEventArgs(rightColumn);
                this.RaiseWorkbookColumnWidthChanged(wbArgs1);
                WorkbookColumnEventArgs wbArgs2 = new WorkbookColumnEventArgs(leftColumn);
                this.RaiseWorkbookColumnWidthChanged(wbArgs2);
            }
            else if (leftColumn.DisplayStyle == ColumnStyle.Time)
            {
                if (middleColumn == null)
                {
                    return;
                }
                int originalWidth = mEdgeClickedColumnWidth + leftColumn.Width + middleColumn.Width;
                int minWidth = rightColumn.MinWidth > middleColumn.MinWidth ? rightColumn.MinWidth : middleColumn.MinWidth;
                minWidth = leftColumn.MinWidth > minWidth ? leftColumn.MinWidth : minWidth;
                int newWidth = (originalWidth + widthOffset) / 2;
                newWidth = newWidth > minWidth ? newWidth : minWidth;
                rightColumn.Width = this.CalcColumnBestWidth(rightColumn);
                leftColumn.Width = newWidth;
                middleColumn.Width = newWidth - rightColumn.Width;
                if (isDoubleClicked)
                {
                    // BestFitTimeColumn raises its own width events, so this path returns without
                    // raising any more.
                    this.BestFitTimeColumn(mEdgeClickedColumn.Parent);
                    return;
                }
                WorkbookColumnEventArgs wbArgs1 = new WorkbookColumnEventArgs(leftColumn);
                this.RaiseWorkbookColumnWidthChanged(wbArgs1);
                WorkbookColumnEventArgs wbArgs2 = new WorkbookColumnEventArgs(middleColumn);
                this.RaiseWorkbookColumnWidthChanged(wbArgs2);
            }
        }

        /// <summary>
        /// Only unit columns are fitted, and time units refit their whole group. When a
        /// right-positioned unit column changes width, its left sibling takes the difference so the
        /// group's total width stays the same. Example: a right child going from 40 to 30 adds 10
        /// to the left.
        /// </summary>
        private void BestFitUnitColumn(WorkbookTreeListColumn column)
        {
            if (column != null && column.IsUnitColumn)
            {
                if (column.DisplayStyle == ColumnStyle.Time)
                {
                    BestFitTimeColumn(column.Parent);
                    return;
                }
                int orignalWidth = column.Width;
                column.Width = this.CalcColumnBestWidth(column);
                if (orignalWidth != column.Width)
                {
                    WorkbookColumnEventArgs args = new WorkbookColumnEventArgs(column);
                    this.RaiseWorkbookColumnWidthChanged(args);

                    if (column.Parent != null && column.Position == ColumnPosition.Right && column.Parent.LeftChild != null)
                    {
                        column.Parent.LeftChild.Width += (orignalWidth - column.Width);
                        WorkbookColumnEventArgs args2 = new WorkbookColumnEventArgs(column.Parent.LeftChild);
                        this.RaiseWorkbookColumnWidthChanged(args2);
                    }
                }
            }
        }

        private void BestFitUnitColumn()
        {
            foreach (WorkbookTreeListColumn column in this.GetColumns())
            {
                BestFitUnitColumn(column);
            }
        }

        /// <summary>
        /// Best-fits all three children and then makes the left width equal middle plus right,
        /// widening whichever side is short. Example: right 30, middle 50 and left 70 make left 80,
        /// and a left of 100 makes middle 70. Width events are raised only for children whose width
        /// actually changed.
        /// </summary>
        private void BestFitTimeColumn(GroupTreeListColumn parent)
        {
            int orignalLeftWidth = parent.LeftChild.Width;
            int orignalMiddleWidth = parent.MiddleChild.Width;
            int orignalRightWidth = parent.RightChild.Width;
            parent.RightChild.Width = this.CalcColumnBestWidth(parent.RightChild);
            parent.LeftChild.Width = this.CalcColumnBestWidth(parent.LeftChild);
            parent.MiddleChild.Width = this.CalcColumnBestWidth(parent.MiddleChild);

            int width = parent.RightChild.Width + parent.MiddleChild.Width;
            if (width > parent.LeftChild.Width)
            {
                parent.LeftChild.Width = width;
            }
            else if (width < parent.LeftChild.Width)
            {
                parent.MiddleChild.Width = parent.LeftChild.Width - parent.RightChild.Width;
            }
            if (orignalLeftWidth != parent.LeftChild.Width)
            {
                WorkbookColumnEventArgs args = new WorkbookColumnEventArgs(parent.LeftChild);
                this.RaiseWorkbookColumnWidthChanged(args);
            }
            if (orignalMiddleWidth != parent.MiddleChild.Width)
            {
                WorkbookColumnEventArgs args = new WorkbookColumnEventArgs(parent.MiddleChild);
                this.RaiseWorkbookColumnWidthChanged(args);
            }
            if (orignalRightWidth != parent.RightChild.Width)
            {
                WorkbookColumnEventArgs args = new WorkbookColumnEventArgs(parent.RightChild);
                this.RaiseWorkbookColumnWidthChanged(args);
            }
        }

        #endregion
    }
}
