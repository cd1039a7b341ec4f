/*
 * Builds a summary tree list with a fixed set of columns and draws its column headers itself.
 * ResetColumns clears the columns and rebuilds them, with widths taken as shares of the width it
 * is given. The remarks column gets whatever width is left over. The constructor hooks the
 * header-draw handler. That handler paints each header according to its column's DisplayStyle,
 * then draws the sort shape and the drag rectangle and marks the event handled. The RowFont setter
 * makes the header panel twice the row height, which gives room for the two-line cost and time
 * headers.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.Utils.Drawing;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Workbook.Properties;
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class SummaryTreeList : WorkbookTreeList
    {
        public SummaryTreeList (string name, TreeListType type, int width) : base(name, type, width)
        {
            // Every header paint goes through the handler below, which sets Handled on most paths
            // so the default header is not drawn.
            this.CustomDrawColumnHeader += new DevExpress.XtraTreeList.CustomDrawColumnHeaderEventHandler(WorkbookTreeList_CustomDrawColumnHeader);
        }
        #region Settings

        public override Font RowFont 
        { 
            set
            {
                base.RowFont = value;
                // With the header at twice the row height, cost and time headers can put the group
                // caption in the top half and the column caption in the bottom half.
                this.ColumnPanelRowHeight = 2 * base.RowHeight;
            }
        }

        #endregion

        #region Build column

        public override void ResetColumns(int width)
        {
            // A width of zero or less falls back to 100, so the shares come out as 15, 15 and 20
            // pixels.
            width = (width > 0) ? width : 100;
            this.Columns.Clear();
            
            // The int cast truncates each share. For example, width 1000 gives 150 for WBS, 150
            // for description and 200 for the first quantity column.
            int wbsColumnWidth = (int)(width * 0.15);
            int descriptionColumnWidth = (int)(width * 0.15);
            int quantity1ColumnWidth = (int)(width * 0.2);
            
            // build hierachy column, then the remaining columns with their width and index
            WorkbookTreeListColumnBuilder.CreateForHierachyColumn(this, 19);
            WorkbookTreeListColumnBuilder.CreateWBSColumn(this, 18, wbsColumnWidth);
            mDescriptionColumn = WorkbookTreeListColumnBuilder.CreateDescriptionColumn(this, 0, descriptionColumnWidth);
            // Only the first quantity group is kept, because its real width is needed for the
            // remarks width. The second quantity group has a fixed width of 96.
            GroupTreeListColumn quantity = WorkbookTreeListColumnBuilder.CreateQuantityColumn(this, Resources.STR_COLUMN_QUANTITY1, 1, 2, true, quantity1ColumnWidth, false);
            WorkbookTreeListColumnBuilder.CreateQuantityColumn(this, Resources.STR_COLUMN_QUANTITY2, 3, 4, false, 96, false);
            WorkbookTreeListColumnBuilder.CreateTimeColumn(this, Resources.STR_COLUMN_TIME, 5, 6, 7);
            WorkbookTreeListColumnBuilder.CreateCostColumn(this, Resources.STR_COLUMN_MATERIALCOST, 8, 9);
            WorkbookTreeListColumnBuilder.CreateCostColumn(this, Resources.STR_COLUMN_LABORCOST, 10, 11);
            WorkbookTreeListColumnBuilder.CreateCostColumn(this, Resources.STR_COLUMN_SUBCONTRACTORCOST, 12, 13);
            WorkbookTreeListColumnBuilder.CreateCostColumn(this, Resources.STR_COLUMN_EQUIPMENTCOST, 14, 15);
            WorkbookTreeListColumnBuilder.CreateTotalCostColumn(this, 16);
            // The remarks column gets what is left after the description and first quantity
            // columns. For example, 1000 - 150 - 200 = 650. If both builders returned columns,
            // their actual widths replace the computed shares.
            int lastColumnWidth = width - descriptionColumnWidth - quantity1ColumnWidth;
            if (mDescriptionColumn != null && quantity != null)
            {
                lastColumnWidth = width - mDescriptionColumn.Width - quantity.Width;                    
            }            
            WorkbookTreeListColumnBuilder.CreateRemarksColumn(this, 17, lastColumnWidth,true, true);
        }

        #endregion
                      
        #region DevExpress event overrides

        /// <summary>
        /// Paints the header in a different layout for each DisplayStyle: Regular,
        /// Dimension/Quantity, Cost or Time. The drawing is in the graphics of the current header
        /// event.
        /// </summary>
        protected void WorkbookTreeList_CustomDrawColumnHeader(object sender, DevExpress.XtraTreeList.CustomDrawColumnHeaderEventArgs e)
        {
            WorkbookTreeListColumn column = e.Column as WorkbookTreeListColumn;
            // A header whose column is not a WorkbookTreeListColumn gets only a plain centred
            // background, with no caption and no sort shape.
            if (column == null)
            {
                DrawHeaderBackground(e, e.Bounds, ObjectState.Normal, HeaderPositionKind.Center);
                e.Handled = true;
                return;
            }

            Rectangle constraintBounds = e.Bounds;

            // A header that starts past the client width returns without setting Handled, so it is
            // left to the default drawing. The same applies to the column button below.
            if (constraintBounds.Left > ClientWidth)
                return;

            if (e.ColumnType == HitInfoType.ColumnButton)
                return;

            Graphics g = e.Graphics;
            ObjectState columnState = e.ObjectArgs.State;
            using (Pen borderPen = new Pen(TakeoffUISettings.Colors.DefaultBorderColor))
            {
                // The appearance's string format is reused with the column's own alignment, and
                // ellipsis trimming is applied so long captions fit.
                System.Drawing.StringFormat stringFormat = e.Appearance.GetStringFormat();
                stringFormat.Alignment = column.HeaderAlignment;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                
                using (Font font = new Font(Appearance.HeaderPanel.Font, FontStyle.Regular))
                {

                    if (column.DisplayStyle == ColumnStyle.Regular)
                    {
                        // for default display style, just show short text, not group
                        DrawHeaderBackground(e, e.Bounds, columnState, HeaderPositionKind.Center);
                        Rectangle displayBounds = e.Bounds; 
                        // Offset(1,0) followed by Inflate(-2,0) insets the text by 3 px on the
                        // left and 1 px on the right. For example, x=10, width 100 becomes x=13,
                        // width 96.
                        displayBounds.Offset(1, 0);
                        displayBounds.Inflate(-2, 0);
                        g.DrawString(column.Caption, font, Brushes.Black, (RectangleF)displayBounds, stringFormat);
                    }
                    else
                    {
                        // draw group column
                        GroupTreeListColumn group = column.Parent;
                        if (group != null)
                        {
                            // For Dimension and Quantity columns, the group caption is drawn over
                            // the whole group rectangle, so each child column in the group paints
                            // the same area.
                            if (column.DisplayStyle == ColumnStyle.Dimension || column.DisplayStyle == ColumnStyle.Quantity)
                            {
                                // draw dimension and quantity in manner like default, just show text of group
                                Rectangle groupBounds = group.GetBounds();
                                DrawHeaderBackground(e, groupBounds, group.State, HeaderPositionKind.Center);
                                Rectangle displayBounds = groupBounds;
                                displayBounds.Offset(1, 0);
                                displayBounds.Inflate(-2, 0);
                                g.DrawString(group.Caption, font, Brushes.Black, (RectangleF)displayBounds, stringFormat);
                            }
                            else if (column.DisplayStyle == ColumnStyle.Cost)
                            {
                                // draw cost column, top for group, bottom for column
                                Rectangle constraintRect = e.Bounds;
                                // The bottom half starts at the absolute y Height/2+1, not at an
                                // offset from e.Bounds.Top, and is Height/2+1 tall. For example, a
                                // height of 40 gives y=21 and height 21.
                                Rectangle bounds = new Rectangle(constraintRect.Left,
                                    e.Bounds.Height / 2 + 1,
                                    e.Bounds.Width,
                                    e.Bounds.Height / 2 + 1);
                                DrawHeaderBackground(e, bounds, columnState, HeaderPositionKind.Center);

                                Rectangle groupBounds = group.GetBounds();
                                // The top half shows the group caption in Normal state, so
                                // hovering or pressing affects only the bottom half.
                                groupBounds.Height /= 2;
                                DrawHeaderBackground(e, groupBounds, ObjectState.Normal, HeaderPositionKind.Center);
                                Rectangle displayGroupBounds = groupBounds;
                                displayGroupBounds.Offset(1, 0);
                                displayGroupBounds.Inflate(-2, 0);
                                g.DrawString(group.Caption, font, Brushes.Black, (RectangleF)displayGroupBounds, stringFormat);

                                Rectangle displayColumnBounds = bounds;
                                displayColumnBounds.Offset(1, 0);
                                displayColumnBounds.Inflate(-2, 0);
                                g.DrawString(column.Caption, font, Brushes.Black, (RectangleF)displayColumnBounds, stringFormat);
                            }
                            else if (column.DisplayStyle == ColumnStyle.Time)
                            {
                                // draw time column, top for group, bottom for two child column
                                Rectangle groupBounds = group.GetBounds();
                                Rectangle bounds = groupBounds;
                                // The lower half is split into left and right cells. For a 200x40
                                // group at (0,0), bounds becomes (0,19,100,21) and rightBounds
                                // becomes (100,19,100,21), because the offset is 40/2-1=19.
                                bounds.Height = bounds.Height / 2 + 1;
                                bounds.Width = bounds.Width / 2;
                                bounds.Offset(0, groupBounds.Height / 2 - 1);
                                Rectangle rightBounds = bounds;
                                rightBounds.Offset(rightBounds.Width, 0);

                                Rectangle displayGroupBounds = groupBounds;
                                displayGroupBounds.Height /= 2;
                                DrawHeaderBackground(e, displayGroupBounds, ObjectState.Normal, HeaderPositionKind.Center);
                                ColumnInfo leftColumnInfo = this.ViewInfo.ColumnsInfo[group.LeftChild];
                                // The ColumnsInfo lookups can return null. In that case the cell's
                                // background is skipped, but its caption is still drawn.
                                if (leftColumnInfo != null)
                                    DrawHeaderBackground(e, bounds, leftColumnInfo.State, HeaderPositionKind.Center);
                                ColumnInfo middleColumnInfo = this.ViewInfo.ColumnsInfo[group.MiddleChild];

                                ColumnInfo rightColumnInfo = this.ViewInfo.ColumnsInfo[group.RightChild]; 
                                // The right cell combines the right and middle child states with a
                                // bitwise OR, so a state on either column shows in that cell. The
                                // caption drawn there is the middle child's.
                                if (rightColumnInfo != null && middleColumnInfo != null)
                                    DrawHeaderBackground(e, rightBounds, 
                                        rightColumnInfo.State | middleColumnInfo.State, HeaderPositionKind.Center);

                                Rectangle displayBounds = displayGroupBounds;
                                g.DrawString(group.Caption, font, Brushes.Black, (RectangleF)displayBounds, stringFormat);
                                g.DrawString(group.LeftChild.Caption, font, Brushes.Black, (RectangleF)bounds, stringFormat);
                                g.DrawString(group.MiddleChild.Caption, font, Brushes.Black, (RectangleF)rightBounds, stringFormat);
                            }
                        }
                    }
                }
            }

            // The sort shape and drag rectangle are drawn over the custom header, and Handled
            // stops DevExpress from painting its default header on top.
            DrawSortShape(e, e.SortShapeRect, e.Column.SortOrder);
            DrawDragColumnRect(e.Graphics);
            e.Handled = true;
        }
        #endregion

    }
}
