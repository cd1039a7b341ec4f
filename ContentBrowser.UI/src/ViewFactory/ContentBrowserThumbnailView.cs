/*
 * Draws a content browser tree list as a thumbnail view: folders get a small open or closed icon,
 * and every other node gets a scaled page thumbnail with a border, a drop shadow and an optional
 * takeoff badge. ApplyTo saves two selection options, captures the tree's select image list and
 * hooks the cell drawing, image drawing, node height and column width events; ReleaseFrom unhooks
 * them and restores the saved options. When the tree paints a title cell, the cell handler calls
 * the image handler directly. The image handler stores the thumbnail rectangle in the row's view
 * info, and the cell handler later reads it back to decide where the title text starts.
 */
namespace Autodesk.Takeoff.ContentBrowser.UI.ViewFactory
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.ViewInfo;
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Common.Interfaces.Documents;
    using Autodesk.Takeoff.ContentBrowser.Properties;

    /// <summary>
    /// Content Browser Thumbnail View
    /// </summary>
    internal class ContentBrowserThumbnailView : ContentBrowserView
    {
        #region field.
        /// <summary>
        /// Target box that thumbnails are scaled into; it also sets node heights, and its setter
        /// picks the shadow width.
        /// </summary>
        private Size mThumbnailSize;
        /// <summary>
        /// Select image list captured in ApplyTo; it supplies the folder icons, and its image size
        /// is subtracted from the thumbnail width when text and columns are offset.
        /// </summary>
        private ImageList mSavedImageList;
        /// <summary>
        /// Tree list setting as it was before ApplyTo, put back by ReleaseFrom.
        /// </summary>
        private bool mEnableAppearanceFocusedRow;
        /// <summary>
        /// Width in pixels of the gray shadow DrawBorder paints; 4 for the large size and 3 for any
        /// other size.
        /// </summary>
        private int mShadowWidth;
        /// <summary>
        /// Tree list setting as it was before ApplyTo, put back by ReleaseFrom.
        /// </summary>
        private bool mInvertSelection;
        /// <summary>
        /// Tree list this view is attached to; ReleaseFrom sets it back to null.
        /// </summary>
        private ContentBrowserTreeList mTreeList;
        #endregion

        #region constructor.
        /// <summary>
        /// Initializes a new instance of the <see cref="ContentBrowserThumbnailView"/> class.
        /// </summary>
        /// <param name="thumbnailSize">Size of the thumbnail.</param>
        public ContentBrowserThumbnailView(Size thumbnailSize)
        {
            // Goes through the property so that mShadowWidth is set together with the size.
            ThumbnailSize = thumbnailSize;
        }
        #endregion

        #region eventhandler for the mTreeList.
        /// <summary>
        /// Handles the CustomDrawNodeCell event of the mTreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs"/> instance containing the event data.</param>
        private void mTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Another handler has already painted this cell.
            if (e.Handled)
            {
                return;
            }

            // Columns that have an in-place editor are left to the tree list's own drawing.
            if (e.Column.ColumnEdit != null)
            {
                return;
            }

            // In the legend column, scale spread nodes keep their default drawing; other nodes
            // fall through to the custom path.
            if (e.Column.FieldName == ContentBrowserColumns.LegendFieldName)
            {
                ContentBrowserTreeListNode node1 = e.Node as ContentBrowserTreeListNode;

                if (node1 != null && node1.SectionType == SectionType.ScaleSpread)
                {
                    return;
                }
            }

            ContentBrowserTreeList tree = sender as ContentBrowserTreeList;
            // Amount the title text is pushed right past the thumbnail; for example, a 108 pixel
            // thumbnail with 16 pixel images gives 108 - 16 + 5 = 97.
            int gap = ThumbnailSize.Width - mSavedImageList.ImageSize.Width + 5;

            try
            {
                if (tree != null)
                {
                    ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
                    Rectangle cellRect = Rectangle.Empty;
                    Rectangle bottomRect = Rectangle.Empty;
                    Rectangle textContentRect = Rectangle.Empty;

                    // Folder rows draw on a single line: the title background fits the measured
                    // text (plus 4 pixels), other columns use the whole cell, and the text
                    // rectangle is the editor's content rectangle narrowed to the text.
                    if (node.SectionType == SectionType.Folder)
                    {
                        if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                        {
                            cellRect = this.GetBackRectangle(e.Graphics, e.Bounds, e.CellText, e.Appearance.Font);
                        }
                        else
                        {
                            cellRect = e.Bounds;
                        }

                        bottomRect = cellRect;
                        textContentRect = this.GetContentRectangle(e.Graphics, e.EditViewInfo.ContentRect, e.CellText, e.Appearance.Font);
                    }
                    else
                    {
                        // Both branches start from the full cell bounds; only the title column may
                        // then be shifted.
                        if (e.Column.FieldName != ContentBrowserColumns.TitleFieldName)
                        {
                            cellRect = e.Bounds;
                        }
                        else
                        {
                            cellRect = e.Bounds;

                            RowsInfo rowInfoList = tree.ViewInfo.RowsInfo;
                            if (rowInfoList != null)
                            {
                                RowInfo rowInfo = rowInfoList[node];

                                if (rowInfo != null)
                                {
                                    // SelectImageBounds holds the rectangle stored by the image
                                    // handler, so text that would start inside the thumbnail is
                                    // moved right by gap and narrowed by the same amount.
                                    if (cellRect.X < rowInfo.SelectImageBounds.Left + this.ThumbnailSize.Width - 1)
                                    {
                                        cellRect.X += gap;
                                        cellRect.Width -= gap;
                                    }
                                }
                            }
                        }

                        // The text band spans the full cell width and is as tall as the measured
                        // text plus 4. It is centered vertically: with a 91 pixel cell and 13
                        // pixel text, the band is 17 high and moves down (91 - 17) / 2 = 37.
                        bottomRect = cellRect;
                        bottomRect.Width = e.Bounds.Width;
                        bottomRect.Height = TextRenderer.MeasureText(
                            e.Graphics,
                            e.CellText,
                            e.Appearance.Font,
                            e.Bounds.Size,
                             TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis).Height + 4;
                        bottomRect.Y += (cellRect.Height - bottomRect.Height) / 2;

                        // Insets the band by one pixel on every side, so the text sits inside the
                        // filled background.
                        textContentRect = this.GetContentRectangle(bottomRect);
                    }

                    // Clips every rectangle to the cell; a rectangle that misses the cell becomes
                    // Rectangle.Empty, and the fill helpers then skip it. The text is clipped one
                    // pixel narrower than the cell.
                    cellRect.Intersect(e.Bounds);
                    bottomRect.Intersect(e.Bounds);
                    Rectangle tempRect = e.Bounds;
                    tempRect.Width -= 1;
                    textContentRect.Intersect(tempRect);

                    // Clears the cell first, so everything drawn next sits on the tree's cell
                    // color.
                    this.FillCellBackColor(e.Graphics, cellRect, mTreeList.CellBackColor);

                    // Repaints the node image in the same pass by building image event arguments
                    // from the row's view info and calling the image handler directly.
                    if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                    {
                        RowInfo info = mTreeList.ViewInfo.RowsInfo[e.Node];

                        if (info != null)
                        {
                            CustomDrawNodeImagesEventArgs imageArgs = new CustomDrawNodeImagesEventArgs(e.Cache, info.SelectImageBounds, e.Appearance, e.Node, info.SelectImageIndex, info.StateImageIndex, info.SelectImageBounds, info.StateImageBounds, info.SelectImageLocation, info.StateImageLocation);

                            this.mTreeList_CustomDrawNodeImages(this.mTreeList, imageArgs);
                        }
                    }

                    // Three cases for the title column: selected, which is filled with
                    // SelectedBackColor and uses the focused or selected text color; focused but
                    // not selected; and every other case. Non-title cells always take the last
                    // branch, even when their row is selected.
                    if (tree.Selection.Contains(e.Node) && e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                    {
                        FillTextBackColor(e.Graphics, bottomRect, e.CellText, e.Appearance.Font, mTreeList.SelectedBackColor);
                        if (tree.FocusedNode == e.Node)
                        {
                            DrawText(e.Graphics, textContentRect, e.CellText, e.Appearance.Font, mTreeList.FocusedForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                        }
                        else
                        {
                            DrawText(e.Graphics, textContentRect, e.CellText, e.Appearance.Font, mTreeList.SelectedForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                        }
                    }
                    else if (tree.FocusedNode == e.Node && e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                    {
                        // Draw Texts
                        Color backColor = mTreeList.CellBackColor;
                        if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                        {
                            ContentBrowserTreeListNode contentBrowserNode = e.Node as ContentBrowserTreeListNode;
                            if (contentBrowserNode != null &&
                                contentBrowserNode.CustomBackColor != Color.Empty)
                            {
                                backColor = contentBrowserNode.CustomBackColor;
                            }
                        }

                        FillTextBackColor(e.Graphics, bottomRect, e.CellText, e.Appearance.Font, backColor);
                        DrawText(e.Graphics, textContentRect, e.CellText, e.Appearance.Font, mTreeList.FocusedForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                    }
                    else
                    {
                        // Default branch: cell color, or the node's custom color for the title
                        // column, with the plain text color.
                        Color backColor = mTreeList.CellBackColor;
                        if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName)
                        {
                            ContentBrowserTreeListNode contentBrowserNode = e.Node as ContentBrowserTreeListNode;
                            if (contentBrowserNode != null &&
                                contentBrowserNode.CustomBackColor != Color.Empty)
                            {
                                backColor = contentBrowserNode.CustomBackColor;
                            }
                        }

                        FillTextBackColor(e.Graphics, bottomRect, e.CellText, e.Appearance.Font, backColor);
                        DrawText(e.Graphics, textContentRect, e.CellText, e.Appearance.Font, mTreeList.PlainForeColor, e.Column.AppearanceCell.TextOptions.HAlignment);
                    }

                    // Draw border of current active section.
                    if (e.Column.FieldName == ContentBrowserColumns.TitleFieldName &&
                        tree.TakeoffInstance.ActiveProject != null)
                    {
                        IDocumentManager docManager = tree.TakeoffInstance.ActiveProject.DocumentManager;

                        if (docManager != null)
                        {
                            IDocumentElement docElement = e.Node.Tag as IDocumentElement;

                            if (docElement != null)
                            {
                                ISection docActivitedSection = docManager.ActivatedSection;

                                if (docActivitedSection != null && docElement as ISection == docActivitedSection)
                                {
                                    // Draws a dotted outline around the text band, kept inside the
                                    // cell's right edge.
                                    DrawFocusBorder(e.Graphics, bottomRect, e.Bounds, Color.Black);
                                }
                            }
                        }
                    }

                    // Updates the cell's stored layout so that it matches the rectangle the text
                    // was drawn into.
                    RecalcViewInfo(e.Graphics, textContentRect, e.Node, e.Column);

                    // Marks the cell as painted, which suppresses the tree list's default drawing.
                    e.Handled = true;
                }
            }
            catch (SystemException)
            {
                // Any SystemException during drawing, such as a null reference, leaves the cell
                // unhandled, so the default drawing is used instead.
                e.Handled = false;
            }
        }

        /// <summary>
        /// Handles the CustomDrawNodeImages event of the mTreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraTreeList.CustomDrawNodeImagesEventArgs"/> instance containing the event data.</param>
        private void mTreeList_CustomDrawNodeImages(object sender, CustomDrawNodeImagesEventArgs e)
        {
            // Only content browser nodes are drawn here; other nodes keep default image drawing
            // because Handled stays false.
            ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;

            if (node != null)
            {
                Point pos = new Point(e.SelectRect.X, e.SelectRect.Y);
                if (node.SectionType == SectionType.Folder)
                {
                   // Folder icons are drawn one pixel lower than the select rectangle, picked by
                   // name according to whether the node is expanded.
                   pos.Y += 1;
                   if (node.Expanded == true)
                   {
                       e.Graphics.DrawImage(mSavedImageList.Images["HCB_Folder_Open_16"], pos);
                   }
                   else
                   {
                       e.Graphics.DrawImage(mSavedImageList.Images["HCB_Folder_Close_16"], pos);
                   }
                }
                else
                {
                    // The area behind the thumbnail is 6 pixels wider and 8 taller than the
                    // thumbnail, which matches the node height CalcNodeHeight gives (83 + 8 = 91
                    // for the large size).
                    Size size = new Size(ThumbnailSize.Width + 6, ThumbnailSize.Height + 8);
                    Rectangle nodeRec = new Rectangle(pos, size);
                    CellInfo info = this.GetFirstCell(node);
                    // The horizontal limit runs from the image area's left edge to the right edge
                    // of the row's first cell.
                    Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y, info.Bounds.Right - e.Bounds.X, e.Bounds.Height);

                    // A narrow first column shortens the cleared area, so it never extends past
                    // that cell.
                    if (nodeRec.Right > rect.Right)
                    {
                        nodeRec.Width = rect.Right - nodeRec.Left;
                    }

                    // fill Rectangle background with tree list background color
                    e.Graphics.FillRectangle(new SolidBrush(mTreeList.CellBackColor), nodeRec);

                    Image image = node.Thumbnail;
                    ContentBrowserTreeListNode parentNode = node.ParentNode as ContentBrowserTreeListNode;

                    // Display thumbnails from comparisons when appropriate
                    if (node.Tag is IComparisonResult && parentNode != null)
                    {
                        image = parentNode.Thumbnail;
                    }

                    if (image != null)
                    {
                        Rectangle thumbnailRec = this.CalcThumbnailRectangle(image, pos);

                        // Records the cleared area as the row's select image bounds; the cell
                        // handler reads this to shift the title text.
                        RowInfo rowInfo = node.TreeList.ViewInfo.RowsInfo[node];
                        if (rowInfo != null)
                        {
                            rowInfo.SelectImageBounds = nodeRec;
                        }

                        // When the column is narrower than the thumbnail, only the matching
                        // fraction of the source image is drawn, so the picture is cropped, not
                        // squeezed. For example, a 200 pixel image, a 107 pixel thumbnail and a 60
                        // pixel limit give 200 * 60 / 107 ≈ 112 source pixels drawn into 60.
                        double targetWidth = image.Width * Math.Min(thumbnailRec.Width, rect.Width) / (double)(thumbnailRec.Width);
                        GraphicsUnit gUnit = GraphicsUnit.Pixel;
                        RectangleF imgRectF = image.GetBounds(ref gUnit);
                        imgRectF.Width = (int)targetWidth;

                        // Destination rectangle: the scaled thumbnail, narrowed to the same limit.
                        Rectangle thumbnailLimitRec = thumbnailRec;
                        thumbnailLimitRec.Width = Math.Min(thumbnailLimitRec.Width, rect.Width);

                        e.Graphics.DrawImage(
                            image,
                           thumbnailLimitRec,
                            Rectangle.Round(imgRectF),
                            GraphicsUnit.Pixel);

                        // Put Takeoffbadge if there are any takeoffs on the page
                        ISection pageNode = node.Tag as ISection;
                        // The badge is drawn at its own size in the bottom right corner of the
                        // visible thumbnail, 2 pixels in from each edge, and clipped there.
                        if (pageNode != null && pageNode.TakeoffCount > 0)
                        {
                            Rectangle takeoffBadgeRect = Rectangle.Empty;
                            takeoffBadgeRect.Width = Resources.HCB_TakeoffBadge.Width;
                            takeoffBadgeRect.Height = Resources.HCB_TakeoffBadge.Height;
                            takeoffBadgeRect.X = thumbnailLimitRec.Right - takeoffBadgeRect.Width - 2;
                            takeoffBadgeRect.Y = thumbnailLimitRec.Bottom - takeoffBadgeRect.Height - 2;
                            e.Graphics.DrawImageUnscaledAndClipped(Resources.HCB_TakeoffBadge, takeoffBadgeRect);
                        }

                        // Draws the border and shadow around the visible, possibly narrowed,
                        // thumbnail rectangle.
                        DrawBorder(e.Graphics, thumbnailLimitRec, thumbnailRec);
                   }
               }

               // Set for every content browser node, including those with no image, whose area
               // then shows only the background fill.
               e.Handled = true;
           }
        }

        /// <summary>
        /// Handles the CalcNodeHeight event of the mTreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraTreeList.CalcNodeHeightEventArgs"/> instance containing the event data.</param>
        private void mTreeList_CalcNodeHeight(object sender, CalcNodeHeightEventArgs e)
        {
           ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;

           if (node != null)
           {
               // Page rows are thumbnail height plus 8 (91 for the large size, 48 for the small),
               // matching the area the image handler clears. Folder rows are the image list height
               // plus 2.
               if (node.SectionType != SectionType.Folder)
               {
                   if (e.NodeHeight != ThumbnailSize.Height)
                   {
                       e.NodeHeight = ThumbnailSize.Height + 8;
                   }
               }
               else
               {
                   if (e.NodeHeight != mSavedImageList.ImageSize.Height)
                   {
                       e.NodeHeight = mSavedImageList.ImageSize.Height + 2;
                   }
               }
           }
        }

        /// <summary>
        /// Handles the ColumnWidthChanged event of the mTreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraTreeList.ColumnChangedEventArgs"/> instance containing the event data.</param>
        private void mTreeList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            TreeList list = sender as TreeList;
            // Re-fits the changed column so that it is at least as wide as its measured best
            // width.
            this.adjustColumnWidth(list, e.Column);
        }

        /// <summary>
        /// Handles the ColumnsBestFited event of the mTreeList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void mTreeList_ColumnsBestFited(object sender, EventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;

            // Re-fits every column of the list in turn.
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn column in list.Columns)
            {
                this.adjustColumnWidth(list, column);
            }
        }
        #endregion

        #region private methods.
        /// <summary>
        /// Get first cell from a node
        /// </summary>
        /// <param name="node">Content Browser treeList node.</param>
        /// <returns>cellInfo.</returns>
        private CellInfo GetFirstCell(ContentBrowserTreeListNode node)
        {
            // Returns the first cell of the node's row, or null when the view info has no row or
            // no cells for it.
            RowsInfo rowsInfo = mTreeList.ViewInfo.RowsInfo;
            if (rowsInfo != null)
            {
               RowInfo rowInfo = rowsInfo[node];

               if (rowInfo != null && rowInfo.Cells != null && rowInfo.Cells.Count > 0)
               {
                   CellInfo cell = rowInfo.Cells[0] as CellInfo;

                   if (cell != null)
                   {
                       return cell;
                   }
               }
            }

            return null;
        }

        /// <summary>
        /// Draw a dashed border.
        /// </summary>
        /// <param name="g">The graphic object.</param>
        /// <param name="rect">The rectangle region.</param>
        /// <param name="bounds">Rect bounds.</param>
        /// <param name="color">The color.</param>
        private void DrawFocusBorder(Graphics g, Rectangle rect, Rectangle bounds, Color color)
        {
            // Dotted pen with round caps and offset 1 for the active section outline.
            Pen p = new Pen(color);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            p.DashCap = System.Drawing.Drawing2D.DashCap.Round;
            p.DashOffset = 1;

            // If the rectangle reaches the bounds' right edge, it is pulled in so the right line
            // lands at bounds.Right - 1. For example, left 10, width 200 and a right bound of 150
            // give width 139.
            if (rect.Right >= bounds.Right)
            {
                rect.Width = bounds.Right - 1 - rect.Left;
            }

            g.DrawRectangle(p, rect);
        }

        /// <summary>
        /// calculate the thumbnail rectangle.
        /// </summary>
        /// <param name="nodeThumbnail">The thumbnail picture.</param>
        /// <param name="pos">The drawing position.</param>
        /// <returns>a thumbnail rectangle.</returns>
        private Rectangle CalcThumbnailRectangle(Image nodeThumbnail, Point pos)
        {
            // Fits the image into mThumbnailSize, keeping its aspect ratio, and centers it.
            // Returns Rectangle.Empty for a null image.
            if (nodeThumbnail != null)
            {
                double ratio = 1;
                Image thumbnail = nodeThumbnail;
                int width = thumbnail.Width;
                int height = thumbnail.Height;
                int targetWidth = mThumbnailSize.Width;
                int targetHeight = mThumbnailSize.Height;

                // Landscape images are scaled to the full width first and fall back to the full
                // height if they would then be too tall; other images start from the height.
                // Example: 200x100 into 108x83 gives ratio 0.54 and a size of 108x54.
                if (width > height)
                {
                    ratio = (double)mThumbnailSize.Width / (double)width;
                    if (ratio * height <= mThumbnailSize.Height)
                    {
                        targetWidth = mThumbnailSize.Width;
                        targetHeight = (int)(ratio * height);
                    }
                    else
                    {
                        ratio = (double)mThumbnailSize.Height / (double)height;

                        targetHeight = mThumbnailSize.Height;
                        targetWidth = (int)(ratio * width);
                    }
                }
                else
                {
                    ratio = (double)mThumbnailSize.Height / (double)height;

                    if (ratio * width <= mThumbnailSize.Width)
                    {
                        targetHeight = mThumbnailSize.Height;
                        targetWidth = (int)(ratio * width);
                    }
                    else
                    {
                        ratio = (double)mThumbnailSize.Width / (double)width;
                        targetWidth = mThumbnailSize.Width;
                        targetHeight = (int)(ratio * height);
                    }
                }

                // Centers the image in the box, one pixel lower. For 108x54 in 108x83: x offset 0,
                // y offset (83 - 54) / 2 + 1 = 15.
                int nPosX = (mThumbnailSize.Width - targetWidth) / 2;
                int nPosY = (mThumbnailSize.Height - targetHeight) / 2 + 1; //for look
                // One pixel off each dimension, so that a border drawn on the rectangle covers the
                // image edge exactly (108x54 becomes 107x53).
                targetWidth -= 1;
                targetHeight -= 1;

                return new Rectangle(pos.X + nPosX, pos.Y + nPosY, targetWidth, targetHeight);
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// Adjust column width.
        /// </summary>
        /// <param name="list">tree list.</param>
        /// <param name="column">tree list column.</param>
        private void adjustColumnWidth(TreeList list, DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            // The first visible column gets extra room equal to the thumbnail width minus the
            // image list width, the same difference the cell handler uses to shift title text.
            if (column.TreeList.VisibleColumns[0] == column)
            {
                adjustColumnWidth(list, column, this.mThumbnailSize.Width - mSavedImageList.ImageSize.Width);
            }
            else
            {
                adjustColumnWidth(list, column, 0);
            }
        }

        /// <summary>
        /// Adjust column width.
        /// </summary>
        /// <param name="list">tree list.</param>
        /// <param name="column">tree list column.</param>
        /// <param name="offsetWidth">offset width.</param>
        private void adjustColumnWidth(TreeList list, DevExpress.XtraTreeList.Columns.TreeListColumn column, int offsetWidth)
        {
            if (list != null && column != null)
            {
                // The tree list's best width operation is run over all nodes to measure the
                // column.
                global::DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationColumnBestWidth op = new DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationColumnBestWidth(list, column);

                // A graphics context is held for the measuring pass; the finally releases it even
                // if the pass throws.
                list.ViewInfo.GInfo.AddGraphics(null);
                try
                {
                    list.NodesIterator.DoOperation(op);
                }
                finally
                {
                    list.ViewInfo.GInfo.ReleaseGraphics();
                }

                // Adds the offset and 4 pixels of padding; for example, a best width of 120 with
                // an offset of 92 gives 216.
                int bestWidth = op.BestWidth + offsetWidth + 4;

                // this is for DevExpress rect issue.
                if (column.Width < bestWidth)
                {
                    column.Width = bestWidth;
                }
            }
        }

        /// <summary>
        /// Fill cell background color.
        /// </summary>
        /// <param name="g">The graphic object.</param>
        /// <param name="bound">The rect bound.</param>
        /// <param name="color">The color.</param>
        private void FillCellBackColor(Graphics g, Rectangle bound, Color color)
        {
            // Nothing is drawn for an empty rectangle, which Intersect produces when the rectangle
            // missed the cell.
            if (bound != Rectangle.Empty)
            {
                g.FillRectangle(new SolidBrush(color), bound);
            }
        }

        /// <summary>
        /// Fill text background color.
        /// </summary>
        /// <param name="g">The graphic object.</param>
        /// <param name="rectBack">The rect back.</param>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <param name="color">The color.</param>
        private void FillTextBackColor(Graphics g, Rectangle rectBack, string text, Font font, Color color)
        {
            // Fills the whole rectangle; the text and font are not used for the fill.
            if (rectBack != Rectangle.Empty)
            {
                g.FillRectangle(new SolidBrush(color), rectBack);
            }
        }

        /// <summary>
        /// Recomputes the stored view info for the node's cell in the given column, using the
        /// rectangle's location and size. It does nothing when the rectangle is empty or the row or
        /// cell is not found.
        /// </summary>
        private void RecalcViewInfo(Graphics g, Rectangle rectClient, TreeListNode node, TreeListColumn column)
        {
            if (rectClient != Rectangle.Empty)
            {
                RowsInfo rowsInfo = node.TreeList.ViewInfo.RowsInfo;
                if (rowsInfo != null)
                {
                    RowInfo rowInfo = rowsInfo[node];

                    if (rowInfo != null)
                    {
                        CellInfo info = rowInfo[column];

                        if (info != null)
                        {
                            info.CalcViewInfo(g, rectClient.Location, rectClient);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the rectangle for the current text
        /// </summary>
        /// <param name="g">Grpahics object to use to calculate the text space w.r.f to the font.</param>
        /// <param name="bound">The original rectangle that will be used to calculate the best bounds.</param>
        /// <param name="text">The text that will be rendered.</param>
        /// <param name="font">The font that will be used to render the text.</param>
        /// <returns>Cropped rectangle for the text.</returns>
        private Rectangle CalcBestBound(Graphics g, Rectangle bound, string text, Font font)
        {
            // Starts at the bound's top left and keeps its height. The width is the measured text
            // width (no prefix, word ellipsis), capped at the bound's width.
            Rectangle rect = new Rectangle();
            rect.X = bound.Left;
            rect.Y = bound.Top;
            rect.Width = TextRenderer.MeasureText(g, text, font, bound.Size, TextFormatFlags.NoPrefix | TextFormatFlags.WordEllipsis).Width;
            rect.Height = bound.Height;

            if (rect.Width > bound.Width)
            {
                rect.Width = bound.Width;
            }

            return rect;
        }

        /// <summary>
        /// Insets by one pixel on each side; for example, (10, 37, 100, 17) becomes (11, 38, 98,
        /// 15).
        /// </summary>
        private Rectangle GetContentRectangle(Rectangle rect)
        {
            Rectangle rectResult = rect;
            rectResult.Y += 1;
            rectResult.X += 1;
            rectResult.Width -= 2;
            rectResult.Height -= 2;
            return rectResult;
        }

        /// <summary>
        /// Folder title background: the measured text width plus 4 pixels, and one pixel shorter
        /// than the cell.
        /// </summary>
        private Rectangle GetBackRectangle(Graphics g, Rectangle bound, string text, Font font)
        {
            Rectangle rect = this.CalcBestBound(g, bound, text, font);
            rect.Width += 4;
            rect.Height -= 1;
            return rect;
        }

        /// <summary>
        /// Folder text rectangle: the measured text width widened by one pixel on each side.
        /// </summary>
        private Rectangle GetContentRectangle(Graphics g, Rectangle bound, string text, Font font)
        {
            Rectangle rect = this.CalcBestBound(g, bound, text, font);
            rect.X -= 1;
            rect.Width += 2;
            return rect;
        }

        /// <summary>
        /// Draws the border.
        /// </summary>
        /// <param name="g">The graphic object.</param>
        /// <param name="rec">The rectangle.</param>
        /// <param name="originalRec">The original rectangle.</param>
        private void DrawBorder(Graphics g, Rectangle rec, Rectangle originalRec)
        {
            // Draws a black outline, then fills an L-shaped gray shadow just outside the right and
            // bottom edges, offset down and right by mShadowWidth.
            g.DrawRectangle(Pens.Black, rec);

            Point[] pointCorners = new Point[]
                  {
                     new Point(rec.Right + 1, rec.Top + mShadowWidth),
                     new Point(rec.Right + mShadowWidth, rec.Top + mShadowWidth),
                     new Point(rec.Right + mShadowWidth, rec.Bottom + mShadowWidth),
                     new Point(rec.Left + mShadowWidth,  rec.Bottom + mShadowWidth),
                     new Point(rec.Left + mShadowWidth,  rec.Bottom + 1),
                     new Point(rec.Right + 1, rec.Bottom + 1),
                     new Point(rec.Right + 1, rec.Top + mShadowWidth),
                  };

            g.FillPolygon(Brushes.Gray, pointCorners, System.Drawing.Drawing2D.FillMode.Alternate);
        }
        #endregion

        #region ContentBrowserView members.
        /// <summary>
        /// Apply to a tree list.
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        public override void ApplyTo(TreeList treeList)
        {
            // Only a ContentBrowserTreeList with an ImageList as its select image list is set up.
            // Otherwise the method returns before any option is changed, any handler is attached
            // or base.ApplyTo runs.
            this.mTreeList = treeList as ContentBrowserTreeList;

            if (this.mTreeList == null)
            {
                return;
            }

            this.mSavedImageList = treeList.SelectImageList as ImageList;

            if (this.mSavedImageList == null)
            {
                return;
            }

            // Saves both selection options before changing them, so ReleaseFrom can restore them.
            this.mEnableAppearanceFocusedRow = treeList.OptionsSelection.EnableAppearanceFocusedRow;
            this.mInvertSelection = treeList.OptionsSelection.InvertSelection;

            treeList.OptionsSelection.EnableAppearanceFocusedRow = true;

            // Selected rows use white for both back and text color; the cell handler paints
            // selection itself with the tree's SelectedBackColor.
            treeList.Appearance.SelectedRow.BackColor = Color.White;
            treeList.Appearance.SelectedRow.ForeColor = Color.White;

            treeList.OptionsSelection.InvertSelection = true;

            // The ColumnsBestFited handler is not subscribed here.
            treeList.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(this.mTreeList_CustomDrawNodeCell);
            treeList.CustomDrawNodeImages += new CustomDrawNodeImagesEventHandler(this.mTreeList_CustomDrawNodeImages);
            treeList.CalcNodeHeight += new CalcNodeHeightEventHandler(this.mTreeList_CalcNodeHeight);
            treeList.ColumnWidthChanged += new ColumnChangedEventHandler(this.mTreeList_ColumnWidthChanged);

            base.ApplyTo(treeList);
        }

        /// <summary>
        /// Relese from a tree list.
        /// </summary>
        /// <param name="treeList">The tree list.</param>
        public override void ReleaseFrom(TreeList treeList)
        {
            // Removing with new delegate instances works because delegates compare equal by target
            // and method.
            treeList.CalcNodeHeight -= new CalcNodeHeightEventHandler(this.mTreeList_CalcNodeHeight);
            treeList.ColumnWidthChanged -= new ColumnChangedEventHandler(this.mTreeList_ColumnWidthChanged);
            treeList.CustomDrawNodeCell -= new CustomDrawNodeCellEventHandler(this.mTreeList_CustomDrawNodeCell);
            treeList.CustomDrawNodeImages -= new CustomDrawNodeImagesEventHandler(this.mTreeList_CustomDrawNodeImages);

            treeList.OptionsSelection.EnableAppearanceFocusedRow = this.mEnableAppearanceFocusedRow;
            treeList.OptionsSelection.InvertSelection = this.mInvertSelection;
            // Cleared only after the handlers are removed, since they read mTreeList.
            this.mTreeList = null;

            base.ReleaseFrom(treeList);
        }
        #endregion

        #region properties.
        /// <summary>
        /// Size of the small thumbnail.
        /// </summary>
        public static Size SmallThumbnailSize
        {
            // Each access returns a new Size value.
            get { return new Size(53, 40); }
        }

        /// <summary>
        /// Size of the large thumbnail.
        /// </summary>
        public static Size LargeThumbnailSize
        {
            get { return new Size(108, 83); }
        }

        /// <summary>
        /// Shadow width of the small thumbnail.
        /// </summary>
        public static int SmallThumbnailShadowWidthInPixel
        {
            get { return 3; }
        }

        /// <summary>
        /// Shadow width of the large thumbnail.
        /// </summary>
        public static int LargeThumbnailShadowWidthInPixel
        {
            get { return 4; }
        }

        /// <summary>
        /// Gets or sets the size of the thumbnail.
        /// </summary>
        /// <value>The size of the thumbnail.</value>
        public Size ThumbnailSize
        {
            get { return this.mThumbnailSize; }
            set
            {
                this.mThumbnailSize = value;

                // Exact match with the large size gives the large shadow width; any other size
                // gets the small one.
                if (this.mThumbnailSize == ContentBrowserThumbnailView.LargeThumbnailSize)
                {
                    this.mShadowWidth = ContentBrowserThumbnailView.LargeThumbnailShadowWidthInPixel;
                }
                else
                {
                    this.mShadowWidth = ContentBrowserThumbnailView.SmallThumbnailShadowWidthInPixel;
                }
            }
        }
        #endregion
    }
}
