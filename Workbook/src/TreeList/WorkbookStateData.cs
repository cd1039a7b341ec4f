/*
 * Builds the drag image for a column header being moved in the workbook tree list, so that a
 * column belonging to a group is dragged as its whole group with stacked captions. The handler's
 * column-dragging state calls GetColumnDragBitmap when a drag starts. Ungrouped columns and
 * incomplete groups get the base image. For a group, the base renderer draws the group header with
 * no text, and the captions are then painted by hand: the parent's in the top half, the children's
 * in the bottom half.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Drawing;

namespace Autodesk.Takeoff.Workbook.TreeList
{
    public class WorkbookStateData : StateData
    {
        #region Constructors

        public WorkbookStateData(DevExpress.XtraTreeList.TreeList treeList)
            : base(treeList)
        {
        }

        #endregion //Constructors

        #region Public Functions

        /// <summary>
        /// Falls back to the base image for a non-workbook column, a Regular column, a column with
        /// no parent, or a group missing its left or right child; the middle child is optional.
        /// Only the cloned info is resized, while ci is just read.
        /// </summary>
        public Bitmap GetColumnDragBitmap(ColumnInfo ci)
        {
            ColumnInfo info = TreeList.ViewInfo.CloneDragInfo(ci);
            WorkbookTreeListColumn column = ci.Column as WorkbookTreeListColumn;

            if (column == null)
            {
                return base.GetColumnDragBitmap(ci);
            }

            if (column.DisplayStyle == ColumnStyle.Regular)
            {
                return base.GetColumnDragBitmap(ci);
            }

            GroupTreeListColumn parent = column.Parent;

            if (parent == null)
            {
                return base.GetColumnDragBitmap(ci);
            }

            WorkbookTreeListColumn firstChild = parent.LeftChild;
            WorkbookTreeListColumn secondChild = parent.MiddleChild;
            WorkbookTreeListColumn thirdChild = parent.RightChild;

            if (firstChild == null || thirdChild == null)
            {
                return base.GetColumnDragBitmap(ci);
            }

            using (Pen pen = new Pen(Color.FromArgb(192, 192, 192)))
            {
                // Header alignment and ellipsis trimming apply to every caption drawn below, so
                // long captions are cut short rather than overflowing their area.
                StringFormat format = ci.Appearance.GetStringFormat();
                format.Alignment = column.HeaderAlignment;
                format.Trimming = StringTrimming.EllipsisCharacter;

                using (Font font = new Font(TreeList.Appearance.HeaderPanel.Font, FontStyle.Regular))
                {
                    // Sizing the clone to the parent's bounds makes the base image cover the whole
                    // group, drawn in its pressed look.
                    info.Bounds = parent.GetBounds();
                    info.Pressed = true;

                    string firstCaption = firstChild.Caption;
                    string secondCaption = string.Empty;
                    string thirdCaption = thirdChild.Caption;
                    string parentCaption = parent.Caption;

                    if (secondChild != null)
                    {
                        secondCaption = secondChild.Caption;
                    }

                    // Captions are blanked before base rendering so the base image holds only the
                    // header background and borders. The saved originals are restored right after,
                    // so the columns keep their captions and the text is drawn once, by hand.
                    firstChild.Caption = string.Empty;
                    thirdChild.Caption = string.Empty;
                    parent.Caption = string.Empty;

                    if (secondChild != null)
                    {
                        secondChild.Caption = string.Empty;
                    }

                    Bitmap image = base.GetColumnDragBitmap(info);
                    Graphics gr = Graphics.FromImage(image);

                    firstChild.Caption = firstCaption;
                    thirdChild.Caption = thirdCaption;
                    parent.Caption = parentCaption;

                    if (secondChild != null)
                    {
                        secondChild.Caption = secondCaption;
                    }

                    // The top half holds the parent caption: for an image 40 pixels high the
                    // rectangle is (0, 0, width, 20), and child captions start at y = 20.
                    Point parentCaptionPoint = new Point(0, 0);
                    Size parentCaptionSize = new Size(image.Width, image.Height / 2);
                    Rectangle parentCaptionRectangle = new Rectangle(parentCaptionPoint, parentCaptionSize);

                    // Dimension and Quantity groups show only the parent caption; any style not
                    // handled in these branches returns the image with no text.
                    if (column.DisplayStyle == ColumnStyle.Dimension ||
                        column.DisplayStyle == ColumnStyle.Quantity)
                    {
                        gr.DrawString(parentCaption, font, Brushes.Black, parentCaptionRectangle, format);
                    }
                    else if (column.DisplayStyle == ColumnStyle.Cost)
                    {
                        gr.DrawString(parentCaption, font, Brushes.Black, parentCaptionRectangle, format);

                        Point firstCaptionPoint = new Point(0, image.Height / 2);
                        // The right caption starts at the left child's width. With a 60-pixel left
                        // child and an 80-pixel right child it fills x 60 to 140. No middle
                        // caption is drawn for Cost.
                        Point thirdCaptionPoint = new Point(firstChild.Width, image.Height / 2);

                        Size firstCaptionSize = new Size(firstChild.Width, image.Height / 2);
                        Size thirdCaptionSize = new Size(thirdChild.Width, image.Height / 2);

                        Rectangle firstCaptionRectangle = new Rectangle(firstCaptionPoint, firstCaptionSize);
                        Rectangle thirdCaptionRectangle = new Rectangle(thirdCaptionPoint, thirdCaptionSize);

                        gr.DrawString(firstCaption, font, Brushes.Black, firstCaptionRectangle, format);
                        gr.DrawString(thirdCaption, font, Brushes.Black, thirdCaptionRectangle, format);
                    }
                    else if (column.DisplayStyle == ColumnStyle.Time)
                    {
                        // Time needs the middle child; without it the image is returned before any
                        // caption, including the parent's, is drawn.
                        if (secondChild == null)
                        {
                            return image;
                        }

                        gr.DrawString(parentCaption, font, Brushes.Black, parentCaptionRectangle, format);

                        Point firstCaptionPoint = new Point(0, image.Height / 2);
                        Point thirdCaptionPoint = new Point(firstChild.Width, image.Height / 2);

                        Size firstCaptionSize = new Size(firstChild.Width, image.Height / 2);
                        // The middle caption spans the middle and right widths, starting right
                        // after the left child, so the right child's own caption is not drawn.
                        Size secondAndThirdCaptionSize = new Size(thirdChild.Width + secondChild.Width, image.Height / 2);

                        Rectangle firstCaptionRectangle = new Rectangle(firstCaptionPoint, firstCaptionSize);
                        Rectangle secondAndThirdCaptionRectangle = new Rectangle(thirdCaptionPoint, secondAndThirdCaptionSize);

                        gr.DrawString(firstCaption, font, Brushes.Black, firstCaptionRectangle, format);
                        gr.DrawString(secondCaption, font, Brushes.Black, secondAndThirdCaptionRectangle, format);

                    }

                    return image;
                }
            }
        }
        #endregion //Public Functions
    }
}
