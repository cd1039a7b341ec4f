/*
 * Custom drawing for a ContentBrowserTreeList detail view: folder icons that follow expansion,
 * icons chosen by section type, text backgrounds sized to the text that change with selection and
 * focus, and a dotted border around the title of the activated section. ApplyTo saves the list's
 * selected-row colors and focus options, overrides them and hooks the drawing and column-width
 * events. ReleaseFrom unhooks those handlers and restores the saved values, so it pairs with an
 * ApplyTo on the same list. Column widths are only ever widened to fit their content, using
 * DevExpress's best-width node operation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Selection;
using DevExpress.XtraTreeList.StyleFormatConditions;
using DevExpress.XtraTreeList.ViewInfo;

using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Calculate;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core;

using Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations;
using Autodesk.Takeoff.ContentBrowser.Properties;

namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
    internal class ContentBrowserDetailView : ContentBrowserView
    {
        #region Private members

        /// <summary>
        /// Focus appearance options as they were before ApplyTo, put back by ReleaseFrom.
        /// </summary>
        private bool mEnableAppearanceFocusedRow;
        private bool mEnableAppearanceFocusedCell;

        // We need to save first.
        private Color mSavedBackColor;
        private Color mSavedForeColor;
        /// <summary>
        /// The list's SelectImageList captured in ApplyTo; CustomDrawNodeImages draws the folder
        /// icons from it.
        /// </summary>
        private ImageList mSavedImageList;

        /// <summary>
        /// The list this view is applied to, or null after ReleaseFrom; the draw handlers read its
        /// color properties.
        /// </summary>
        private ContentBrowserTreeList mTreeList;

        #endregion

        #region Ctor

        public ContentBrowserDetailView() { }

        #endregion

        #region TreeList Events

        private void mTreeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
        {
            TreeList treeList = sender as TreeList;
            ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
            if (node != null)
            {
                // Folders get the open or closed icon by key, following their expansion state, and
                // other section types get -1 for no image; a null image list leaves the index
                // unchanged.
                ImageList imageList = (ImageList)treeList.SelectImageList;
                if (imageList != null)
                {
                    if (node.SectionType == SectionType.Folder)
                    {
                        if (node.Expanded)
                        {
                            e.NodeImageIndex = imageList.Images.IndexOfKey("HCB_Folder_Open_16");
                        }
                        else
                        {
                            e.NodeImageIndex = imageList.Images.IndexOfKey("HCB_Folder_Close_16");
                        }
                    }
                    else
                    {
                        e.NodeImageIndex = -1;
                    }
                }
            }
            else
            {
                // Any node that is not a ContentBrowserTreeListNode ends up here and throws.
                throw new InvalidCastException();
            }
        }

        private void mTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Already done.
            if (e.Handled) return;

            // Don't change the cell for usual drawing.
            if (e.Column.ColumnEdit != null) return;

            // Legend cells of Model2D nodes are left entirely to default drawing.
            if (e.Column.FieldName == ContentBrowserColumns.LegendFieldName)
            {
                ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
                if (node != null && node.SectionType == SectionType.Model2D)
                {
                    return;
                }
            }

            ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
            try
            {
                if (treeList != null)
                {
                    // Calculates the true rectangle of the text lable
                    Rectangle rectBackText = GetBackRectangle(e.Graphics, e.Bounds, e.CellText, e.Appearance.Font);
                    // Two rectangles from the same measured text width: the back one, taken from
                    // the full cell bounds, is for the highlight, and the content one, taken from
                    // the editor's content rect, is for the text.
                    Rectangle rectContentText = GetContentRectangle(e.Graphics, e.EditViewInfo.ContentRect, e.CellText, e.Appearance.Font);

                    // Fill the back color for the cell.
                    FillCellBackColor(e.Graphics, e.Bounds, mTreeList.CellBackColor);

                    // Does this node have been selected?
                    if (treeList.Selection.Contains(e.Node) && e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                    {   // The cell is in selection state.
                        // Selected title cells: the highlight spans only the measured text plus 4
                        // px, not the whole cell, and the focused node among them gets
                        // FocusedForeColor.
                        FillTextBackColor(e.Graphics, rectBackText, e.CellText, e.Appearance.Font, mTreeList.SelectedBackColor);
                        if (treeList.FocusedNode == e.Node)
                        {   // The node with focus, fill the fore color with mTreeList.FocusedForeColor.
                            DrawText(e.Graphics, rectContentText, e.CellText, e.Appearance.Font, mTreeList.FocusedForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                        }
                        else
                        {   // Oh, no, just fill the fore color with mTreeList.SelectedForeColor instead.
                            FillTextBackColor(e.Graphics, rectBackText, e.CellText, e.Appearance.Font, mTreeList.SelectedBackColor);
                            DrawText(e.Graphics, rectContentText, e.CellText, e.Appearance.Font, mTreeList.SelectedForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                        }
                        // Recomputes the cell's view info against the content rectangle just drawn
                        // into.
                        RecalcViewInfo(e.Graphics, rectContentText, e.Node, e.Column);
                        // Setting Handled stops DevExpress's default drawing from painting over
                        // this cell.
                        e.Handled = true;
                    }
                    else if (treeList.FocusedNode == e.Node && e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                    {   // The cell is in focused state.
                        // Focused but unselected title: the text background is CellBackColor
                        // unless the node has a non-empty CustomBackColor.
                        Color textBackColor = mTreeList.CellBackColor;
                        if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                        {
                            ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
                            if (node != null && node.CustomBackColor != Color.Empty)
                            {
                                textBackColor = node.CustomBackColor;
                            }
                        }

                        FillTextBackColor(e.Graphics, rectBackText, e.CellText, e.Appearance.Font, textBackColor);
                        DrawText(e.Graphics, rectContentText, e.CellText, e.Appearance.Font, mTreeList.FocusedForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                        RecalcViewInfo(e.Graphics, rectContentText, e.Node, e.Column);
                        e.Handled = true;
                    }
                    else
                    {   // Cell is in other state, just fill it.
                        // Every other cell, including non-title columns, gets a background over
                        // the full cell bounds rather than the text width, with PlainForeColor
                        // text.
                        Color textBackColor = mTreeList.CellBackColor;
                        if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                        {
                            ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
                            if (node != null && node.CustomBackColor != Color.Empty)
                            {
                                textBackColor = node.CustomBackColor;
                            }
                        }

                        FillTextBackColor(e.Graphics, e.Bounds, e.CellText, e.Appearance.Font, textBackColor);
                        DrawText(e.Graphics, e.EditViewInfo.Bounds, e.CellText, e.Appearance.Font, mTreeList.PlainForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                        e.Handled = true;
                    }

                    // Draw the focus border, if the document is actived.
                    if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName && treeList.TakeoffInstance.ActiveProject != null)
                    {
                        // The dotted border goes on any title cell whose node Tag is the same
                        // object as the document manager's activated section, whether or not the
                        // node is selected or focused.
                        IDocumentManager documentManager = treeList.TakeoffInstance.ActiveProject.DocumentManager;
                        if (documentManager != null)
                        {
                            IDocumentElement element = e.Node.Tag as IDocumentElement;
                            if (element != null)
                            {
                                ISection activatedSection = documentManager.ActivatedSection;
                                if (activatedSection != null && element as ISection == activatedSection)
                                {
                                    DrawFocusBorder(e.Graphics, rectBackText, e.Bounds, Color.Black);
                                }
                            }
                        }
                    }
                }
            }
            catch (SystemException)
            {
                // If drawing throws a SystemException, clearing Handled hands the cell back to
                // default drawing, even if a branch above had already set it.
                e.Handled = false;
            }
        }

        private void mTreeList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            TreeList treeList = sender as TreeList;
            // Re-fits the changed column. Because adjustColumnWidth only widens, dragging a column
            // narrower than its content plus 10 px snaps it back. The width it sets can raise this
            // event again, but that second call finds the width wide enough and stops.
            adjustColumnWidth(treeList, e.Column);
        }

        /// <summary>
        /// Called when [columns best fited].
        /// </summary>
        private void mTreeList_ColumnsBestFited(object sender, EventArgs e)
        {
            ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;

            foreach (TreeListColumn column in treeList.Columns)
            {
                // Widens each column of the list in turn to fit its content.
                adjustColumnWidth(treeList, column);
            }
        }

        private void treeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
            if (node != null)
            {
                // Folder icons are drawn unscaled at the select rectangle's top-left corner, moved
                // down one pixel.
                Point pt = new Point(0, 0);
                pt.X = e.SelectRect.X;
                pt.Y = e.SelectRect.Y;
                if (node.SectionType == SectionType.Folder)
                {   // Draw the folder image.
                    pt.Y += 1;
                    if (node.Expanded)
                    {
                        e.Graphics.DrawImage(mSavedImageList.Images["HCB_Folder_Open_16"], pt);
                    }
                    else
                    {
                        e.Graphics.DrawImage(mSavedImageList.Images["HCB_Folder_Close_16"], pt);
                    }
                }
                else
                {
                    // Non-folder nodes: the image area is cleared to CellBackColor, and the chosen
                    // icon is then scaled into e.Bounds.
                    e.Graphics.FillRectangle(new SolidBrush(mTreeList.CellBackColor), e.Bounds);

                    bool hasMeasurements = false;
                    ISection section = null;
                    section = node.Tag as ISection;
                    // A section with TakeoffCount above zero gets the Takeoff variant of the 2D or
                    // 3D icon.
                    if (section != null && section.TakeoffCount > 0)
                    {
                        hasMeasurements = true;
                    }

                    Image image = null;
                    if (node.SectionType == SectionType.Report)
                    {
                        image = Resources.HCB_File_Report_16;
                    }
                    else if (node.SectionType == SectionType.Model2D  || node.SectionType == SectionType.Drawing2D)
                    {
                        image = hasMeasurements ? Resources.HCB_File_2D_Takeoff_16 : Resources.HCB_File_2D_16;
                    }
                    else if (node.SectionType == SectionType.Model3D)
                    {
                        image = hasMeasurements ? Resources.HCB_File_3D_Takeoff_16 : Resources.HCB_File_3D_16;
                    }
                    else if (node.Tag is IComparisonResult)
                    {
                        image = Resources.HCB_File_2D_16;
                    }
                    else
                    {
                        image = Resources.HCB_File_NoImage_16;
                    }

                    e.Graphics.DrawImage(image, e.Bounds);
                }
                // Only ContentBrowserTreeListNode nodes suppress default image drawing; other
                // nodes are drawn by DevExpress.
                e.Handled = true;
            }
        }

        #endregion

        #region Private methods

        private void DrawFocusBorder(Graphics g, Rectangle rect, Rectangle bounds, Color color)
        {
            Pen pen = new Pen(color);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            pen.DashCap = System.Drawing.Drawing2D.DashCap.Round;
            pen.DashOffset = 1.0f;

            // Don't draw any part beyond the cell
            if (rect.Right >= bounds.Right)
            {
                // Clips the border inside the cell. Example: Left 20, cell Right 120 and text
                // Right 130 give width 99, so the right edge is drawn at x 119, just inside the
                // cell.
                rect.Width = bounds.Right - 1 - rect.Left;
            }

            g.DrawRectangle(pen, rect);
        }

        private void adjustColumnWidth(TreeList list, TreeListColumn column)
        {
            // The two-argument overload passes an extra offset of 0.
            adjustColumnWidth(list, column, 0);
        }

        private void adjustColumnWidth(TreeList list, TreeListColumn column, int offsetWidth)
        {
            if (list != null && column != null)
            {
                // The operation walks the list's nodes to measure the column's best content width.
                // AddGraphics and ReleaseGraphics bracket the walk, and the finally block releases
                // the graphics context even when the walk throws.
                TreeListOperationColumnBestWidth operation = new TreeListOperationColumnBestWidth(list, column);
                // We must do some initializtions on list before we call ViewInfo.GInfo.AddGraphics.
                list.ViewInfo.GInfo.AddGraphics(null);
                try
                {
                    list.NodesIterator.DoOperation(operation);
                }
                finally
                {
                    list.ViewInfo.GInfo.ReleaseGraphics();
                }

                // Example: best width 85 with offset 0 gives 95. A column 120 wide stays at 120,
                // while one 80 wide becomes 95.
                int actualWidth = operation.BestWidth + offsetWidth + 10;

                // Only change it to wider width. We don't need to recalculate it to narrower or it is not necessary.
                if (column.Width < actualWidth)
                {
                    column.Width = actualWidth;
                }
            }
        }

        private void FillCellBackColor(System.Drawing.Graphics g, System.Drawing.Rectangle bound, System.Drawing.Color color)
        {
            g.FillRectangle(new SolidBrush(color), bound);
        }

        private void FillTextBackColor(System.Drawing.Graphics g, System.Drawing.Rectangle rectBack, string text, Font font, System.Drawing.Color color)
        {
            g.FillRectangle(new SolidBrush(color), rectBack);
        }

        private void RecalcViewInfo(System.Drawing.Graphics g, Rectangle rectClient, DevExpress.XtraTreeList.Nodes.TreeListNode node, TreeListColumn column)
        {
            RowsInfo rowsInfo = node.TreeList.ViewInfo.RowsInfo;
            if (rowsInfo != null)
            {
                RowInfo rowInfo = rowsInfo[node];
                if (rowInfo != null)
                {
                    CellInfo cellInfo = rowInfo[column];
                    if (cellInfo != null)
                    {
                        cellInfo.CalcViewInfo(g, rectClient.Location, rectClient);
                    }
                }
            }
        }

        private Rectangle CalcBestBound(System.Drawing.Graphics g, Rectangle bound, string text, Font font)
        {
            Rectangle finalBounds = new Rectangle();
            finalBounds.X = bound.Left;
            finalBounds.Y = bound.Top;
            // The width is the text width measured with NoPrefix, so '&' is drawn literally, and
            // WordEllipsis. Position and height come unchanged from bound.
            finalBounds.Width = TextRenderer.MeasureText(g, text, font, bound.Size, TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis).Width;
            finalBounds.Height = bound.Height;

            // Clamps the width to the bound: text measuring 140 in a 100-wide bound gives width
            // 100.
            if (finalBounds.Width > bound.Width)
                finalBounds.Width = bound.Width;

            return finalBounds;
        }

        private Rectangle GetBackRectangle(Graphics g, Rectangle bound, string text, Font font)
        {
            Rectangle rect = CalcBestBound(g, bound, text, font);
            // Example: text measuring 60 gives a back rectangle 64 wide and one pixel shorter than
            // the cell.
            rect.Width += 4; // Add some extension.
            rect.Height -= 1; // Hack
            return rect;
        }

        private Rectangle GetContentRectangle(System.Drawing.Graphics g, Rectangle bound, string text, Font font)
        {
            Rectangle rect = CalcBestBound(g, bound, text, font);
            // Example: X 20 and measured width 60 give X 19 and width 62, one pixel of margin on
            // each side.
            rect.X -= 1; // Hack
            rect.Width += 2; // Hack
            return rect;
        }

        #endregion

        #region Override methods of ContentBrowserView

        public override void ApplyTo(TreeList treeList)
        {
            // Stored before anything else, and kept even when ApplyTo returns early below, because
            // the draw handlers read colors from it.
            mTreeList = treeList as ContentBrowserTreeList;
            if (mTreeList != null)
            {
                // Saved before they are overridden so ReleaseFrom can restore them.
                mSavedBackColor = treeList.Appearance.SelectedRow.BackColor;
                mSavedForeColor = treeList.Appearance.SelectedRow.ForeColor;

                mEnableAppearanceFocusedRow = treeList.OptionsSelection.EnableAppearanceFocusedRow;
                mEnableAppearanceFocusedCell = treeList.OptionsSelection.EnableAppearanceFocusedCell;
                mSavedImageList = treeList.SelectImageList as ImageList;
                // Without an ImageList the method stops here: no colors change, no handlers are
                // hooked and base.ApplyTo is not called.
                if (mSavedImageList == null)
                {
                    return;
                }

                treeList.Appearance.SelectedRow.BackColor = Color.White;
                treeList.Appearance.SelectedRow.ForeColor = Color.Black;

                // Turns off the default focused-row highlight; focus shows through the custom cell
                // drawing instead.
                treeList.OptionsSelection.EnableAppearanceFocusedRow = false;
                treeList.OptionsSelection.EnableAppearanceFocusedCell = true;

                // This will do all default drawing except some customdraw event handler 
                // adding by other class.
                treeList.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(mTreeList_CustomDrawNodeCell);
                treeList.CustomDrawNodeImages += new CustomDrawNodeImagesEventHandler(treeList_CustomDrawNodeImages);
                treeList.ColumnWidthChanged += new ColumnChangedEventHandler(mTreeList_ColumnWidthChanged);

                base.ApplyTo(treeList);
            }
        }

        public override void ReleaseFrom(TreeList treeList)
        {
            // Remove the handler by ourselves.
            treeList.CustomDrawNodeCell -= new CustomDrawNodeCellEventHandler(mTreeList_CustomDrawNodeCell);
            // Removal with a new delegate works because delegates for the same method on the same
            // instance compare equal.
            treeList.CustomDrawNodeImages -= new CustomDrawNodeImagesEventHandler(treeList_CustomDrawNodeImages);
            treeList.ColumnWidthChanged -= new ColumnChangedEventHandler(mTreeList_ColumnWidthChanged);

            treeList.OptionsSelection.EnableAppearanceFocusedRow = mEnableAppearanceFocusedRow;
            treeList.OptionsSelection.EnableAppearanceFocusedCell = mEnableAppearanceFocusedCell;

            // Restore the back color.
            treeList.Appearance.SelectedRow.BackColor = mSavedBackColor;
            treeList.Appearance.SelectedRow.ForeColor = mSavedForeColor;
            // Cleared only after the handlers are detached, so no handler runs with a null list.
            mTreeList = null;
            base.ReleaseFrom(treeList);
        }

        #endregion
    }
}
