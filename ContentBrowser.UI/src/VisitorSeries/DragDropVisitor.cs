/*
 * Adds drag and drop to a tree list. ApplyTo attaches the handlers and ReleaseFrom detaches them.
 * A left press records where it landed, and moving beyond the system drag rectangle starts
 * DoDragDrop with a copy of the selection. DragEnter and DragOver accept only a left-button drag
 * that carries files or a collection of ContentBrowserTreeListNode items; holding Ctrl chooses
 * Copy over Move. When the pointer is over a Markup row, that row is selected as the target.
 * Otherwise a line is drawn under a row, and the Painted handler paints it. DragDrop sends files
 * to ImportFiles and nodes to Reorder. The handlers share the drag mode, drag selection, drop row
 * and continue flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Autodesk.Takeoff.ContentBrowser.Properties;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    internal class DragDropVisitor : IFunctor<TreeList>
    {
        #region Fields

        /// <summary>
        /// Assigned in ApplyTo. Most handlers use it for cursors, row bounds and painting, so
        /// ApplyTo must run before any event arrives.
        /// </summary>
        private ContentBrowserTreeList mTreeList;
        /// <summary>
        /// The nodes being dragged, as taken from the drag data in DragEnter; it is null for file
        /// drags. It is cleared by a plain click, by the start of a new drag and after a drop.
        /// </summary>
        private Collection<TreeListNode> mDragSelection;

        /// <summary>
        /// True from the start of a drag, or from a valid DragEnter, until the drop; it controls
        /// the drag highlight and whether the drop line is painted.
        /// </summary>
        private bool mIsDragMode = false;
        /// <summary>
        /// Hit information from the last left press; MouseMove measures how far the pointer has
        /// moved from its MousePoint.
        /// </summary>
        private TreeListHitInfo mDragStartHitInfo = null;

        private Point mDragImagePos = Point.Empty;
        /// <summary>
        /// The row under whose bottom edge the drop line is painted. DrawDropLine sets it and
        /// UnDrawDropLine clears it.
        /// </summary>
        private TreeListNode mDropNode = null;
        /// <summary>
        /// Read by QueryContinueDrag; once false, the running drag is cancelled at the next query.
        /// </summary>
        private bool mContinueDrag = true;

        #endregion

        #region Constructors

        public DragDropVisitor()
        {
            mIsDragMode = false;
            mDragSelection = null;
            mDragStartHitInfo = null;
            mDragImagePos = Point.Empty;
            mDropNode = null;
            mContinueDrag = true;
        }

        #endregion

        #region Private Members

        private void SetDefaultCursor()
        {
            mTreeList.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Picks one of four embedded cursor files: Move or Copy, combined with inside (dropping
        /// onto a Markup row) or back (dropping as a line between rows). The resource name is the
        /// root plus the file name, for example the root followed by HCB_DragCursor_CopyInside.cur.
        /// </summary>
        private void SetCursor(DragDropEffects effect, bool inside)
        {
            string rootName = "Autodesk.Takeoff.ContentBrowser.UI.Resources.";
            string name = string.Empty;
            if (effect == DragDropEffects.Move)
            {
                if (inside)
                {
                    name = "HCB_DragCursor_MoveInside.cur";
                }
                else
                {
                    name = "HCB_DragCursor_MoveBack.cur";
                }
            }
            else if (effect == DragDropEffects.Copy)
            {
                if (inside)
                {
                    name = "HCB_DragCursor_CopyInside.cur";
                }
                else
                {
                    name = "HCB_DragCursor_CopyBack.cur";
                }
            }
            // None shows the No cursor. An effect that is not Move, Copy or None leaves the name
            // empty, so only the root is looked up.
            if (effect == DragDropEffects.None)
            {
                mTreeList.Cursor = Cursors.No;
            }
            else
            {
                using (Stream stream = System.Reflection.Assembly.GetAssembly(GetType()).GetManifestResourceStream(string.Format("{0}{1}", rootName, name)))
                {
                    // If no resource stream is found, the current cursor is left unchanged.
                    if (stream != null)
                    {
                        mTreeList.Cursor = new Cursor(stream);
                    }
                }          
            }        
        }

        /// <summary>
        /// Invalidates the previous drop row first and then chooses the new one. It uses the given
        /// node if there is one; otherwise it uses the last visible row, so a drag below every row
        /// still shows a line, for example at visible index 4 when 5 rows are visible. The chosen
        /// row is invalidated across the full control width, so the next paint draws the line.
        /// </summary>
        private void DrawDropLine(TreeListNode node)
        {
            UnDrawDropLine();
            if (node != null)
            {
                mDropNode = node;
            }
            else if (mTreeList.VisibleNodesCount <= mTreeList.AllNodesCount)
            {
                mDropNode = mTreeList.GetNodeByVisibleIndex(mTreeList.VisibleNodesCount - 1);
            }
            else
            {
                mDropNode = null;
            }

            if (mDropNode != null)
            {
                RowInfo rowInfo = mTreeList.ViewInfo.RowsInfo[mDropNode];
                if (rowInfo != null)
                {
                    Rectangle rect = rowInfo.Bounds;
                    rect.Width = mTreeList.Width;
                    mTreeList.Invalidate(rect);
                }
            }
        }

        /// <summary>
        /// Invalidates the current drop row's strip so the next paint erases the line, then clears
        /// the drop row so Painted draws nothing.
        /// </summary>
        private void UnDrawDropLine()
        {
            RowInfo rowInfo = mTreeList.ViewInfo.RowsInfo[mDropNode];
            if (rowInfo != null)
            {
                Rectangle rect = rowInfo.Bounds;
                rect.Width = mTreeList.Width;
                mTreeList.Invalidate(rect);
            }
            mDropNode = null;
        }

        /// <summary>
        /// Returns at once for a null or empty list. With no target row the files are inserted
        /// before a null anchor. When the pointer is between rows or over a non-Markup row, they go
        /// after that row; over a Markup row itself, they go before it.
        /// </summary>
        private void DragDropFile(Point clientPoint, string[] fileList, ContentBrowserTreeListNode dropNode)
        {
            if (fileList == null || fileList.Length < 1)
            {
                return;
            }

            Collection<string> newFiles = new Collection<string>();
            foreach (string filePath in fileList)
            {
                newFiles.Add(filePath);
            }

            TreeListNode anchorNode = null;
            PasteStyle anchorType = PasteStyle.Before;
            if (newFiles != null && newFiles.Count >= 1)
            {
                if (dropNode == null)
                {
                    anchorNode = null;
                    anchorType = PasteStyle.Before;
                }
                else if (mTreeList.BetweenNodes(clientPoint) || dropNode.SectionType != SectionType.Markup)
                {
                    anchorNode = dropNode;
                    anchorType = PasteStyle.After;
                }
                else
                {
                    anchorNode = dropNode;
                    anchorType = PasteStyle.Before;
                }
            }

            mTreeList.ImportFiles(newFiles, anchorNode, anchorType);
        }

        /// <summary>
        /// Uses the same three placements as DragDropFile. With no target row, the nodes move after
        /// the last root node. Between rows or over a non-Markup row, they move after the target;
        /// onto a Markup row, they move before it. The foreach loops cast each item, so every
        /// dragged node must be a ContentBrowserTreeListNode.
        /// </summary>
        private void DragDropNodes(Point clientPoint, IList<TreeListNode> nodeList, ContentBrowserTreeListNode dropNode)
        {
            if (nodeList != null && nodeList.Count > 0)
            {
                if (dropNode == null)
                {
                    if (nodeList.Count != 0)
                    {
                        mTreeList.Reorder(nodeList, mTreeList.Nodes.LastNode, PasteStyle.After);
                    }
                }
                else if (mTreeList.BetweenNodes(clientPoint) || dropNode.SectionType != SectionType.Markup)
                {
                    foreach (ContentBrowserTreeListNode node in nodeList)
                    {
                        // Dropping a node onto itself ends the drop without moving anything.
                        if (node == dropNode)
                        {
                            return;
                        }
                        // If the target reports a dragged node as its parent, the user is warned
                        // and nothing moves, because that would place a node under its own
                        // descendant.
                        if (dropNode.HasAsParent(node))
                        {
                            MessageBox.Show((IWin32Window)mTreeList, Resources.STR_HCBDRAGTOCHILDDETAIL + "\n" + Resources.STR_HCBDRAGTOCHILDSOLUTION, Resources.STR_HCBDRAGTOCHILDTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }

                    // remove dropNode from list if present
                    foreach (ContentBrowserTreeListNode node in nodeList)
                    {
                        if (node == dropNode)
                        {
                            nodeList.Remove(node);
                            break;
                        }
                    }

                    if (nodeList.Count != 0)
                    {
                        mTreeList.Reorder(nodeList, dropNode, PasteStyle.After);
                    }
                }
                else
                {
                    foreach (ContentBrowserTreeListNode node in nodeList)
                    {
                        if (node == dropNode)
                        {
                            return;
                        }
                        if (dropNode.HasAsParent(node))
                        {
                            MessageBox.Show((IWin32Window)mTreeList, Resources.STR_HCBDRAGTOCHILDDETAIL + "\n" + Resources.STR_HCBDRAGTOCHILDSOLUTION, Resources.STR_HCBDRAGTOCHILDTITLE, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            return;
                        }
                    }

                    mTreeList.Reorder(nodeList, dropNode, PasteStyle.Before);
                }

                // Keep things highlighted
                mTreeList.Selection.Set(nodeList);
                if (mDragSelection.Count > 0)
                {
                    mTreeList.FocusedNode = nodeList[0];
                }
            }
        }

        /// <summary>
        /// The left button must still be held; if it is not, ContinueDrag is cleared, which also
        /// restores the default cursor. A file drop is accepted as is. A node collection is
        /// accepted when its first item is a ContentBrowserTreeListNode; only that first item is
        /// checked.
        /// </summary>
        private bool IsValidatedDrag(DragEventArgs e)
        {
            if (Control.MouseButtons != MouseButtons.Left)
            {
                this.ContinueDrag = false;
                return false;
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                return true;
            }

            Collection<TreeListNode> nodeList = e.Data.GetData(typeof(Collection<TreeListNode>)) as Collection<TreeListNode>;
            if (nodeList != null && nodeList.Count > 0)
            {
                if (nodeList[0] is ContentBrowserTreeListNode)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// During a drag, tints each dragged node light steel blue, but only when it has no custom
        /// colour yet. In every other case, any custom back colour is reset to empty, so the tint
        /// disappears once drag mode ends.
        /// </summary>
        private void mTreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            ContentBrowserTreeListNode node = e.Node as ContentBrowserTreeListNode;
            if (mIsDragMode && mDragSelection != null && mDragSelection.Contains(e.Node))
            {
                if (node != null && node.CustomBackColor == Color.Empty)
                    node.CustomBackColor = Color.LightSteelBlue;
            }
            else
            {
                if (node != null && node.CustomBackColor != Color.Empty)
                    node.CustomBackColor = Color.Empty;
            }
        }

        private void mTreeList_DragEnter(object sender, DragEventArgs e)
        {
            // Entering with files or nodes turns drag mode on; mDragSelection becomes the dragged
            // collection, or null for files, because the as-cast fails.
            mIsDragMode = (this.IsValidatedDrag(e));
            if (mIsDragMode)
            {
                Collection<TreeListNode> nodeList = e.Data.GetData(typeof(Collection<TreeListNode>)) as Collection<TreeListNode>;
                mDragSelection = nodeList;
            }
            else
            {
                mDragSelection = null;
                e.Effect = DragDropEffects.None;
                mTreeList.Cursor = Cursors.No;
            }
        }

        /// <summary>
        /// Runs repeatedly as the pointer moves. It revalidates the drag, sets Move, or Copy when
        /// Ctrl is held, and switches between line mode and inside mode depending on the row under
        /// the pointer.
        /// </summary>
        private void mTreeList_DragOver(object sender, DragEventArgs e)
        {
            ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
            if (!this.IsValidatedDrag(e))
            {
                e.Effect = DragDropEffects.None;
                mTreeList.Cursor = Cursors.No;
            }
            else
            {
                if (treeList != null && e.Data != null)
                {
                    Point clientPoint = treeList.PointToClient(new Point(e.X, e.Y));
                    RowInfo rowInfo = treeList.GetRowInfo(clientPoint);
                    if ((Control.ModifierKeys & Keys.Control) == 0)
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Copy;
                    }

                    ContentBrowserTreeListNode node = null;
                    if (rowInfo != null)
                    {
                        node = rowInfo.Node as ContentBrowserTreeListNode;
                    }

                    // Line mode is used over empty space, in the gap between rows, or over any row
                    // that is not Markup; only the body of a Markup row counts as dropping inside
                    // it.
                    if (node == null || treeList.BetweenNodes(clientPoint) || node.SectionType != SectionType.Markup)
                    {
                        DrawDropLine(node);
                        treeList.Selection.Clear();

                        // We want to position the line below the last node if the user drags 
                        // the node to the lower part of the treelist below any visible node
                        if (node == null)
                        {
                            node = treeList.GetNodeByVisibleIndex(treeList.VisibleNodesCount - 1) as ContentBrowserTreeListNode;
                        }

                        treeList.FocusedNode = node;
                        this.SetCursor(e.Effect, false);
                    }
                    else
                    {
                        // In inside mode the line is removed and the Markup row becomes the
                        // focused and selected target.
                        UnDrawDropLine();
                        if (node != null)
                        {
                            treeList.FocusedNode = node;
                            treeList.Selection.Set(node);
                        }
                        this.SetCursor(e.Effect, true);
                    }
                }
            }
        }

        /// <summary>
        /// Files take priority over a node collection when both are present. Node drops use the
        /// collection stored by DragEnter, not the data carried by the event. Afterwards the line,
        /// the drag state and the cursor are always reset.
        /// </summary>
        private void mTreeList_DragDrop(object sender, DragEventArgs e)
        {
            ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
            if (treeList != null)
            {
                Point clientPoint = treeList.PointToClient(new Point(e.X, e.Y));

                RowInfo rowInfo = mTreeList.GetRowInfo(clientPoint);
                ContentBrowserTreeListNode node = null;
                if (rowInfo != null)
                {
                    node = rowInfo.Node as ContentBrowserTreeListNode;
                }

                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] inputFiles = e.Data.GetData(DataFormats.FileDrop) as string[];
                    this.DragDropFile(clientPoint, inputFiles, node);
                    e.Effect = DragDropEffects.None;
                }
                else if (e.Data.GetDataPresent(typeof(Collection<TreeListNode>)))
                {
                    this.DragDropNodes(clientPoint, mDragSelection, node);
                    e.Effect = DragDropEffects.None;
                }

                UnDrawDropLine();
                mDragSelection = null;
                mIsDragMode = false;
                this.SetDefaultCursor();
            }
        }

        /// <summary>
        /// Erases the drop line and restores the selection to the dragged nodes, which DragOver
        /// replaced while showing targets. It then resets the cursor and repaints.
        /// </summary>
        private void mTreeList_DragLeave(object sender, EventArgs e)
        {
            TreeList treeList = sender as TreeList;
            UnDrawDropLine();
            treeList.Selection.Set(mDragSelection);
            this.SetDefaultCursor();
            treeList.Refresh();
        }

        /// <summary>
        /// Forces the drag image index to -1 whenever the control supplies another value.
        /// </summary>
        private void mTreeList_CalcNodeDragImageIndex(object sender, CalcNodeDragImageIndexEventArgs e)
        {
            if (e.ImageIndex != -1)
            {
                e.ImageIndex = -1;
            }
        }

        private void mTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                TreeList treeList = sender as TreeList;
                mDragStartHitInfo = treeList.CalcHitInfo(e.Location);

                // A press without Ctrl or Shift forgets the previous drag selection; a Ctrl or
                // Shift press keeps it while the selection is being extended.
                if ((Control.ModifierKeys & Keys.Control) == 0 && (Control.ModifierKeys & Keys.Shift) == 0)
                {
                    if (mDragSelection != null)
                        mDragSelection = null;
                }
            }
        }

        /// <summary>
        /// Any move without the left button clears ContinueDrag. A drag starts only after a press
        /// on a node, not on a column header, and only once the pointer leaves a DragSize rectangle
        /// centred on the press point. For example, with a 4x4 size and a press at (100,50), the
        /// rectangle covers x 98 to 101, so a move to (102,50) starts the drag.
        /// </summary>
        private void mTreeList_MouseMove(object sender, MouseEventArgs e)
        {
            ContentBrowserTreeList treeList = sender as ContentBrowserTreeList;
            if (treeList != null)
            {
                if (e.Button != MouseButtons.Left)
                {
                    this.ContinueDrag = false;
                }

                if (e.Button == MouseButtons.Left && mDragStartHitInfo != null && mDragStartHitInfo.HitInfoType != HitInfoType.Column && mDragStartHitInfo.Node != null)
                {
                    Size size = SystemInformation.DragSize;
                    Rectangle dragRect = new Rectangle(new Point(mDragStartHitInfo.MousePoint.X - size.Width / 2,
                      mDragStartHitInfo.MousePoint.Y - size.Height / 2), size);

                    if (!dragRect.Contains(new Point(e.X, e.Y)))
                    {
                        // With nothing selected, the pressed node is selected so that the copied
                        // selection is not empty.
                        if (treeList.Selection.Count <= 0)
                        {
                            treeList.Selection.Set(mDragStartHitInfo.Node);
                        }

                        mIsDragMode = true;
                        this.ContinueDrag = true;

                        mDragSelection = null;

                        // DoDragDrop blocks until the drop completes or is cancelled; the Drag*
                        // handlers run while it waits.
                        treeList.DoDragDrop(treeList.CopySelection(), DragDropEffects.All);
                    }
                }
            }
        }

        private void mTreeList_GiveFeedBack(object sender, GiveFeedbackEventArgs e)
        {
            // Turning off the default cursors keeps the cursors chosen in SetCursor on screen
            // during the drag.
            e.UseDefaultCursors = false;
        }

        private void mTreeList_Painted(object sender, PaintEventArgs e)
        {
            TreeList treeList = sender as TreeList;
            if (mIsDragMode && mDropNode != null)
            {              
                RowInfo rowInfo = null;
                RowsInfo rowsInfo = mTreeList.ViewInfo.RowsInfo;
                if (mDropNode != null && rowsInfo != null)
                {
                    rowInfo = mTreeList.ViewInfo.RowsInfo[mDropNode];
                }
                
                if (rowInfo != null)
                {
                    // The line runs across the tree list's width one pixel above the drop row's
                    // bottom edge, in the row's own coordinates.
                    Point point1 = new Point(treeList.Left, rowInfo.Bounds.Bottom - 1);
                    Point point2 = new Point(treeList.Right, rowInfo.Bounds.Bottom - 1);
                    e.Graphics.DrawLine(Pens.Black, point1, point2);
                }
            }
        }

        private void mTreeList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            // Turns off the control's built-in node dragging, so only the DoDragDrop started in
            // MouseMove runs.
            e.CanDrag = false;
        }

        private void treeList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Escape or a cleared ContinueDrag both cancel; either one is enough.
            if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
            }

            if (!ContinueDrag)
            {
                e.Action = DragAction.Cancel;
            }
        }

        private void treeList_MouseUp(object sender, MouseEventArgs e)
        {
            ContinueDrag = false;
        }

        /// <summary>
        /// This is a second MouseDown subscriber; it runs after mTreeList_MouseDown because it is
        /// attached later in ApplyTo.
        /// </summary>
        private void treeList_MouseDown(object sender, MouseEventArgs e)
        {
            ContinueDrag = false; 
        }
        
        #endregion

        #region Properties

        private bool ContinueDrag
        {
            get
            {
                return mContinueDrag;
            }
            set
            {
                // Setting the property to false, even when it is already false, resets the cursor
                // each time.
                if (mContinueDrag != value)
                {
                    mContinueDrag = value;
                }
                if (!mContinueDrag)
                {
                    this.SetDefaultCursor();
                }
            }
        }
        #endregion

        #region Implementation of IFunctor<TreeList>

        /// <summary>
        /// Attaches every handler to the given list. Painted is attached only when the list is a
        /// ContentBrowserTreeList, because the drop line reads that type's view info. Calling this
        /// twice on the same list subscribes each handler twice.
        /// </summary>
        public void ApplyTo(TreeList treeList)
        {
            mTreeList = treeList as ContentBrowserTreeList;

            if (treeList != null)
            {
                treeList.NodeCellStyle += new GetCustomNodeCellStyleEventHandler(this.mTreeList_NodeCellStyle);
                treeList.DragEnter += new DragEventHandler(this.mTreeList_DragEnter);
                treeList.DragOver += new DragEventHandler(this.mTreeList_DragOver);
                treeList.DragDrop += new DragEventHandler(this.mTreeList_DragDrop);
                treeList.MouseMove += new MouseEventHandler(this.mTreeList_MouseMove);
                treeList.MouseDown += new MouseEventHandler(this.mTreeList_MouseDown);
                treeList.DragLeave += new EventHandler(this.mTreeList_DragLeave);
                treeList.CalcNodeDragImageIndex += new CalcNodeDragImageIndexEventHandler(this.mTreeList_CalcNodeDragImageIndex);
                treeList.GiveFeedback += new GiveFeedbackEventHandler(this.mTreeList_GiveFeedBack);
                treeList.BeforeDragNode += new BeforeDragNodeEventHandler(this.mTreeList_BeforeDragNode);
                treeList.QueryContinueDrag += new QueryContinueDragEventHandler(this.treeList_QueryContinueDrag);
                treeList.MouseUp += new MouseEventHandler(this.treeList_MouseUp);
                treeList.MouseDown += new MouseEventHandler(this.treeList_MouseDown);

                if (mTreeList != null)
                {
                    mTreeList.Painted += new PaintEventHandler(this.mTreeList_Painted);
                }
            }
        }

        /// <summary>
        /// New delegate instances still detach the handlers added in ApplyTo, because C# compares
        /// delegates by target and method. The list passed in should be the one given to ApplyTo.
        /// </summary>
        public void ReleaseFrom(TreeList treeList)
        {
            if (treeList != null)
            {
                treeList.NodeCellStyle -= new GetCustomNodeCellStyleEventHandler(this.mTreeList_NodeCellStyle);
                treeList.DragEnter -= new DragEventHandler(this.mTreeList_DragEnter);
                treeList.DragOver -= new DragEventHandler(this.mTreeList_DragOver);
                treeList.DragDrop -= new DragEventHandler(this.mTreeList_DragDrop);
                treeList.MouseMove -= new MouseEventHandler(this.mTreeList_MouseMove);
                treeList.MouseDown -= new MouseEventHandler(this.mTreeList_MouseDown);
                treeList.DragLeave -= new EventHandler(this.mTreeList_DragLeave);
                treeList.CalcNodeDragImageIndex -= new CalcNodeDragImageIndexEventHandler(this.mTreeList_CalcNodeDragImageIndex);
                treeList.GiveFeedback -= new GiveFeedbackEventHandler(this.mTreeList_GiveFeedBack);
                treeList.BeforeDragNode -= new BeforeDragNodeEventHandler(this.mTreeList_BeforeDragNode);
                treeList.QueryContinueDrag -= new QueryContinueDragEventHandler(this.treeList_QueryContinueDrag);
                treeList.MouseUp -= new MouseEventHandler(this.treeList_MouseUp);
                treeList.MouseDown -= new MouseEventHandler(this.treeList_MouseDown);

                if (mTreeList != null)
                {
                    mTreeList.Painted -= new PaintEventHandler(this.mTreeList_Painted);
                }
            }      
        }

        #endregion
    }
}
