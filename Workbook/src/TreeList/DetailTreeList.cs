/*
 * Builds the detail-view tree list. ResetColumns lays out a fixed set of columns from a given
 * width. Sorting compares decimal values taken from each column's parent's left child. Headers are
 * custom drawn, and second-level columns paint their parent's caption and sort arrow across the
 * parent's whole bounds. The constructor wires the header-draw and collapse handlers, and the
 * overridden compare and node-button methods run through the base class's handlers. ResetColumns
 * clears and rebuilds every column and assigns the inherited mDescriptionColumn field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Utilities;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// DetailTreeList class
    /// </summary>
    public class DetailTreeList : WorkbookTreeList
    {
        /// <summary>
        /// Number of equal-width columns that share 80% of the width in ResetColumns; the seven
        /// dimension columns (Length through Count) each get that width, and half of what is left
        /// becomes the padding width.
        /// </summary>
        private const int mVisibleColumnCount = 7;

        #region Constructors
        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="width">Width of the tree list.</param>
        public DetailTreeList(int width) 
            : base("Detail View", TreeListType.DetailView, width)
        {
            // Header drawing is replaced for every column; the handler below sets e.Handled on
            // most paths, so the default header is then not painted.
            this.CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(WorkbookTreeList_CustomDrawColumnHeader);
            // Without this handler the detail view could be collapsed by the user.
            this.BeforeCollapse += new DevExpress.XtraTreeList.BeforeCollapseEventHandler(DetailTreeList_BeforeCollapse);

        }
        #endregion

        #region Public methods

        /// <summary>
        /// Setup columns. The first column must be the hierarchy column.
        /// The second column must be the Description column.
        /// </summary>
        /// <param name="width">Width</param>
        public override void ResetColumns(int width)
        {
            // A zero or negative width falls back to 100 so the widths below stay positive. For
            // width 1000: unit = (int)(800 / 7) = 114, and padding = (int)((1000 - 798) * 0.5) =
            // 101.
            width = width > 0 ? width : 100;
            // Clearing first lets ResetColumns be called again without duplicating columns.
            Columns.Clear();
            int unitColumnWithInt = (int)((width * 0.8) / mVisibleColumnCount);
            int paddingColumwWithInt = (int)((width - unitColumnWithInt * mVisibleColumnCount) * 0.5);
            int paddingColumwWidthForWBS = paddingColumwWithInt;
            // The index arguments are relied on by WorkbookTreeList_CompareNodeValues: 22
            // (hierarchy) and 0 (description) use the base comparison, and 20 (remarks) is
            // skipped. Changing an index here needs the same change there.
            WorkbookTreeListColumnBuilder.CreateForHierachyColumn(this, 22);
            WorkbookTreeListColumnBuilder.CreateWBSColumn(this, 21, paddingColumwWidthForWBS);
            mDescriptionColumn = WorkbookTreeListColumnBuilder.CreateDescriptionColumn(this, 0, paddingColumwWithInt);
            WorkbookTreeListColumnBuilder.CreateComplexityColumn(this, 1);
            // Each quantity and dimension column is given a pair of consecutive indexes, from 2 up
            // to 19.
            WorkbookTreeListColumnBuilder.CreateQuantityColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_QUANTITY1, 2, 3, false, 96, true);//Quantity1
            WorkbookTreeListColumnBuilder.CreateQuantityColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_QUANTITY2, 4, 5, false, 96, true);//Quantity2
            WorkbookTreeListColumnBuilder.CreateDimensionColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_LENGTH, 6, 7, unitColumnWithInt);//Length
            WorkbookTreeListColumnBuilder.CreateDimensionColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_AREA, 8, 9, unitColumnWithInt);//Area
            WorkbookTreeListColumnBuilder.CreateDimensionColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_WIDTH, 10, 11, unitColumnWithInt);//Width
            WorkbookTreeListColumnBuilder.CreateDimensionColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_SLOPE, 12, 13, unitColumnWithInt);//Slope
            WorkbookTreeListColumnBuilder.CreateDimensionColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_HEIGHT, 14, 15, unitColumnWithInt);//Height
            WorkbookTreeListColumnBuilder.CreateDimensionColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_THICKNESS, 16, 17, unitColumnWithInt);//Thickness
            WorkbookTreeListColumnBuilder.CreateDimensionColumn(this, Takeoff.Workbook.Properties.Resources.STR_COLUMN_COUNT, 18, 19, unitColumnWithInt);//Count
            WorkbookTreeListColumnBuilder.CreateRemarksColumn(this, 20, 96, true, true);
        }

        #endregion

        #region Nodes Comparing

        /// <summary>
        /// Compare nodes by specified column and then set <see cref="CompareNodeValuesEventArgs"/>'s Result.
        /// </summary>
        /// <remarks>
        /// Implementation of the base class abstract method.
        /// Used to implement column sorting.
        /// To prevent all units sorting as values, anly base unit is comparabled.
        /// To prevent remarks column from sorting, always set the result as 0.
        /// </remarks>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">CompareNodeValuesEventArgs</param>
        protected override void WorkbookTreeList_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
        {
            // A column that is not a WorkbookTreeListColumn returns without setting e.Result.
            WorkbookTreeListColumn column = e.Column as WorkbookTreeListColumn;
            if (column == null)
            {
                return;
            }
            // Description (0) and hierarchy (22) columns keep the base class comparison; these
            // numbers must match those passed in ResetColumns.
            if (column.AbsoluteIndex == 0 || column.AbsoluteIndex == 22)
            {
                base.WorkbookTreeList_CompareNodeValues(sender, e);
                return;
            }
            // The remarks column (20) returns without setting e.Result, so sorting by it is left
            // to whatever e.Result already holds.
            if (column.AbsoluteIndex == 20)
            {
                return;
            }

            // Any other column compares the values stored under its parent's leftmost child, so
            // every sibling under one header sorts by the same cell. A column with no parent or no
            // left child leaves e.Result unset.
            if (column.Parent != null && column.Parent.LeftChild != null)
            {
                WorkbookTreeListColumn leftChild = column.Parent.LeftChild;
                e.Result = CompareDecimalNode(e.Node1[leftChild.AbsoluteIndex], e.Node2[leftChild.AbsoluteIndex]);
            }
        }

        #endregion

        #region Node Drawing

        /// <summary>
        /// Implementation of the base class virtual method. Triangle looks smaller than the default.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">CustomDrawNodeButtonEventArgs</param>
        protected override void WorkbookTreeList_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
        {
            // Alpha 100 over black gives a semi-transparent grey triangle instead of the default
            // button.
            DrawNodeButton(e, new SolidBrush(Color.FromArgb(100, Color.Black)));
            e.Handled = true;
        }

        /// <summary>
        /// Custom Draw Column Header
        /// </summary>
        /// <param name="sender">Clicked Sender</param>
        /// <param name="e">CustomDrawColumnHeaderEventArgs</param>
        protected void WorkbookTreeList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            // A header that is not a WorkbookTreeListColumn, such as the empty area past the last
            // column, gets only a plain background.
            WorkbookTreeListColumn column = e.Column as WorkbookTreeListColumn;
            if (column == null)
            {
                DrawHeaderBackground(e, e.Bounds, ObjectState.Normal, HeaderPositionKind.Center);
                e.Handled = true;
                return;
            }
            // A header starting beyond the client width returns before e.Handled is set, so the
            // grid's default drawing applies.
            if (e.Bounds.Left > ClientWidth)
            {
                return;
            }
            // The image shown while dragging a column is left to the default drawing.
            if (e.ColumnType == HitInfoType.DragColumn)
            {
                return;
            }
            Graphics g = e.Graphics;
            ObjectState state = e.ObjectArgs.State;
            using (Pen pen = new Pen(TakeoffUISettings.Colors.DefaultBorderColor))
            {
                StringFormat format = e.Appearance.GetStringFormat();
                // set the text aligment to by the columns's definition
                format.Alignment = column.HeaderAlignment;
                format.Trimming = StringTrimming.EllipsisCharacter;
                using (System.Drawing.Font columnHeaderFont = new System.Drawing.Font(Appearance.HeaderPanel.Font, System.Drawing.FontStyle.Regular))
                {
                    // Level 0 headers draw inside their own bounds with their own sort order.
                    // Level 1 headers paint over their parent's bounds instead, so sibling
                    // children appear as one merged header.
                    if (column.Level == 0)
                    {
                        DrawHeaderBackground(e, e.Bounds, state, HeaderPositionKind.Center);
                        DrawSortShape(e, e.SortShapeRect, e.Column.SortOrder);
                        Rectangle captionBounds = e.Bounds;
                        captionBounds.Offset(1, 0);
                        captionBounds.Inflate(-2, 0);

                        g.DrawString(column.Caption, columnHeaderFont, Brushes.Black, captionBounds, format);
                    }
                    else if (column.Level == 1)
                    {
                        // Level 1 columns with any other display style draw nothing here, yet
                        // still reach e.Handled = true below, so their header stays blank.
                        if (column.DisplayStyle == ColumnStyle.Regular
                            || column.DisplayStyle == ColumnStyle.Quantity
                            || column.DisplayStyle == ColumnStyle.Dimension)
                        {
                            SortOrder order = column.SortOrder;
                            // An unsorted child shows the first child's sort order, because
                            // sorting is applied through that left child (see CompareNodeValues).
                            // The arrow then stays visible whichever sibling is painted.
                            if (order == SortOrder.None)
                            {
                                WorkbookTreeListColumn firstChild = column.Parent.LeftChild;
                                if (firstChild != null && column != firstChild)
                                {
                                    order = firstChild.SortOrder;
                                }
                            }
                            // draw parent background and left shape
                            Rectangle bounds = column.Parent.GetBounds();
                            DrawHeaderBackground(e, bounds, column.Parent.State, HeaderPositionKind.Center);
                            // The 10×10 sort shape sits 3 px inside the parent's right edge,
                            // centred vertically. For bounds Y = 0 and Height = 24: Y = (24 - 10)
                            // / 2 = 7.
                            Rectangle rect = new Rectangle(0, 0, 10, 10);
                            rect.X = bounds.Right - rect.Width - 3;
                            rect.Y = (bounds.Height - 10) / 2 + bounds.Y;
                            DrawSortShape(e, rect, order);
                            Rectangle captionBounds = bounds;
                            captionBounds.Offset(1, 0);
                            captionBounds.Inflate(-2, 0);
                            g.DrawString(
                                column.Parent.Caption,
                                columnHeaderFont,
                                Brushes.Black,
                                captionBounds,
                                format);
                        }
                    }
                }
            }
            // Draw drag  rectangle
            DrawDragColumnRect(e.Graphics);
            // Marking the event handled stops the grid from painting its default header over this
            // custom one.
            e.Handled = true;
        }

        /// <summary>
        /// Event handler for BeforCollapse event.
        /// The DetailView's tree list doesn't support collapsing action.
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">BeforeCollapseEventArgs</param>
        private void DetailTreeList_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            // Collapse is always vetoed, so nodes in this view stay expanded.
            e.CanCollapse = false;
        }

        #endregion
    }
}
