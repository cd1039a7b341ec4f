using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Events;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Commands.ExecuteImpl;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Core.Interop;
using Autodesk.Takeoff.ContentBrowser.UI.TreeListOperations;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    /// <summary>
    /// MultiSelectionVisitable
    /// </summary>
    class MultiSelectionVisitor : IFunctor<TreeList>
    {
        /// <summary>
        /// Anchor for shift-selection ranges. A node whose TreeList is null has been removed from
        /// the tree, and the code treats such an anchor as unset.
        /// </summary>
        private TreeListNode mShiftStartNode; // used to allow shift select
        /// <summary>
        /// Captured on the raw MouseDown before other handlers change the selection, then read in
        /// MouseUpFired for ctrl-click.
        /// </summary>
        private bool mEmptySelection;
        private bool mNodeHighlighted;

        /// <summary>
        /// constructor
        /// </summary>
        public MultiSelectionVisitor() : base()
        {
            mShiftStartNode = null; // set anchor for shift-selection to null
            mNodeHighlighted = false;
        }

        /// <summary>
        /// Determines whether the selection of the TreeList is empty
        /// </summary>
        /// <param name="sender">The TreeList instance</param>
        /// <param name="e">Mouse event argument</param>
        private void list_MouseDown(object sender, MouseEventArgs e)
        {
            // The handlers are attached only when the list is a ContentBrowserTreeList, but each
            // one still checks the cast.
            ContentBrowserTreeList list = sender as ContentBrowserTreeList; // get the currently active browser panel
            if (list == null)
                return;

            // check for empty selection
            mEmptySelection = list.Selection.Count <= 0;

            if (e.Button == MouseButtons.Left)
            {
                if ((Control.ModifierKeys & Keys.Shift) != 0) // yes, user is shift-selecting
                {
                    RowInfo info = list.GetRowInfo(e.Location); // where did the user hit?
                    if (info != null)
                    {
                        // Only sets the anchor when none exists or the old one is gone, so
                        // repeated shift-clicks all extend from the same anchor.
                        if (mShiftStartNode == null || mShiftStartNode.TreeList == null)
                            mShiftStartNode = GetShiftStartNode(list.FocusedNode);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether shift+mouse click or shift+mouse down is used
        /// </summary>
        /// <param name="sender">The generic object</param>
        /// <param name="e">The mouse event argument</param>
        private void mTreeList_MouseDownFired(object sender, MouseEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            if (list == null)
                return;

            // put GUI into wait state
            list.BeginUpdate();

            try
            {
                if (e.Button == MouseButtons.Left) // if user clicked with mouse button
                {
                    if ((Control.ModifierKeys & Keys.Shift) != 0) // yes, user is shift-selecting
                    {
                        RowInfo info = list.GetRowInfo(e.Location); // where did the user hit?
                        if (info != null) // did the user hit a node?
                        {
                            // move focus to clicked node. seems to happen by default. never mind too much.
                            list.FocusedNode = info.Node;

                            // Returning here inside the try still runs EndUpdate through the
                            // finally block.
                            if (list.Selection.Count <= 0) // this will happen in parent nodes - they're not being selected, only focused. and focus is different from selection
                                return;

                            if (mShiftStartNode == null || mShiftStartNode.TreeList == null) // do we have no anchor yet or anchor is deleted?
                                mShiftStartNode = GetShiftStartNode(list.FocusedNode); // put the anchor on the newly focused node

                            // put all visible nodes between these two into an array
                            ArrayList nodes = new ArrayList();
                            TreeListNode clickedNode = info.Node;
                            // The range uses visible indices, so collapsed descendants between the
                            // two ends are never included.
                            int iStartIndex = list.GetVisibleIndexByNode(mShiftStartNode);
                            int iEndIndex = list.GetVisibleIndexByNode(clickedNode);

                            // Swapping the ends lets the loop always run upward, whichever way the
                            // user dragged.
                            if (iStartIndex > iEndIndex) // user has clicked in other direction - user democracy. user have the right to travel in their own direction.
                            {
                                int iTemp;

                                iTemp = iStartIndex;
                                iStartIndex = iEndIndex; 
                                iEndIndex = iTemp;
                            }

                            for (int iIndex = iStartIndex; iIndex <= iEndIndex; iIndex++)
                            {
                                nodes.Add(list.GetNodeByVisibleIndex(iIndex));
                            }

                            // remove parents from node list
                            ArrayList nodesToRemove = new ArrayList();
                            foreach (TreeListNode node in nodes)
                            {
                                if (node != null)
                                {
                                    // Comparison-result nodes are always dropped. For any other
                                    // node, each ancestor that is also in the range is dropped, so
                                    // only the deepest non-comparison nodes stay selected.
                                    if (node.Tag is IComparisonResult)
                                    {
                                        nodesToRemove.Add(node);
                                    }
                                    else
                                    {
                                        for (TreeListNode temp = node.ParentNode; temp != null; temp = temp.ParentNode)
                                        {
                                            if (nodes.Contains(temp))
                                            {
                                                nodesToRemove.Add(temp);
                                            }
                                        }
                                    }
                                }
                            }

                            foreach (TreeListNode nodeToRemove in nodesToRemove)
                            {
                                if (nodes.Contains(nodeToRemove))
                                {
                                    nodes.Remove(nodeToRemove);
                                }
                            }

                            // Sets the selection only for ranges of two or more nodes; an empty or
                            // one-node result leaves the existing selection as it is.
                            if ((nodes.Count != 0) && (nodes.Count != 1))
                            {
                                // this seems to trigger the default multi-select
                                list.Selection.Set(nodes);
                            }
                        }
                    }
                }
            }
            finally
            {
                // tell GUI that waiting is no longer necessary
                list.EndUpdate();
            }
        }

        /// <summary>
        /// Mouse up is fired
        /// </summary>
        /// <param name="sender">The generic object</param>
        /// <param name="e">The mouse event argument</param>
        private void mTreeList_MouseUpFired(object sender, MouseEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            if (list == null)
                return;

            // put GUI into wait state
            list.BeginUpdate();

            try
            {
                if (e.Button == MouseButtons.Left) // if user clicked with mouse button
                {
                    RowInfo info = list.GetRowInfo(e.Location); // where did the user hit?
                    TreeListNode node = null;

                    if (info != null) // did the user hit a node?
                    {
                        node = info.Node;
                        TreeListHitInfo tree_hit_info = list.CalcHitInfo(e.Location);

                        // Clicks on the row indicator are left to the NodeMouseClicked handler.
                        if (tree_hit_info == null || tree_hit_info.HitInfoType != HitInfoType.Indicator)
                        {
                            // multiselect - user wants to shift select or select multiple things
                            if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0) // no shift or control - user wants to clear selection
                            {
                                // A plain click resets the anchor, so the next shift-click starts
                                // a new range.
                                mShiftStartNode = null;
                            }
                            else if ((Control.ModifierKeys & Keys.Shift) == 0) // yes, user cntrl-selection
                            {
                                ArrayList children = new ArrayList();
                                // When ctrl-clicking, the clicked node's parent is dropped from
                                // the selection and then its selected descendants are too, so a
                                // node and its ancestor are never selected together.
                                ContentBrowserTreeList.RemoveAllParent(list.Selection, node.ParentNode);
                                // If the selection was empty before the click, the clicked node
                                // becomes the only selected node.
                                if (mEmptySelection == true)
                                {
                                    list.Selection.Set(node);
                                }
                                foreach (TreeListNode treeNode in list.Selection)
                                {
                                    if (treeNode.HasAsParent(node))
                                    {
                                        children.Add(treeNode);
                                    }
                                }
                                foreach (TreeListNode child in children)
                                {
                                    list.Selection.Remove(child);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // tell GUI that waiting is no longer necessary
                list.EndUpdate();
            }
        }

        /// <summary>
        /// Determines what happens when mouse is clicked inside tree list
        /// </summary>
        /// <param name="sender">The generic object</param>
        /// <param name="e">The mouse event argument</param>
        private void mTreeList_MouseClick(object sender, MouseEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList; // get the currently active browser panel
            // The flag set by AfterExpand holds for only one click before being cleared.
            if (mNodeHighlighted == true)
            {
                mNodeHighlighted = false;
            }
            if (list == null)
                return;

            if (e.Button == MouseButtons.Left) // if user clicked with mouse button
            {
                RowInfo info = list.GetRowInfo(e.Location); // where did the user hit?

                TreeListHitInfo tree_hit_info = list.CalcHitInfo(e.Location);
                if (tree_hit_info != null)
                {
                    if (tree_hit_info.HitInfoType == HitInfoType.Indicator)
                    {
                        // An indicator click on an expanded parent of the activated node
                        // highlights the activated node rather than the parent.
                        if (tree_hit_info.Node != null && tree_hit_info.Node.HasChildren == true && tree_hit_info.Node.Expanded == true &&
                            list.ActivatedNode != null && list.ActivatedNode.ParentNode == tree_hit_info.Node)
                        {
                            list.HighlightNode(list.ActivatedNode);
                            list.AdjustRelatedCommand(list.ActivatedNode.Tag as IDocumentElement);
                        }
                        else
                        {
                            list.HighlightNode(tree_hit_info.Node);
                            // Highlights the clicked node and adjusts commands for that same node.
                            list.AdjustRelatedCommand(tree_hit_info.Node != null ? tree_hit_info.Node.Tag as IDocumentElement : null);
                        }
                        return;
                    }
                    else if (tree_hit_info.HitInfoType == HitInfoType.Empty)
                    {
                        list.Selection.Clear();
                    }
                }

                TreeListNode node = null;

                // A click on a node under a collapsed parent is treated as an expand or collapse,
                // so nothing is activated.
                if ((null != info) && (null != info.Node) && (null != info.Node.ParentNode)
                    && (!info.Node.ParentNode.Expanded))
                {
                    // if we're here then this is going to be collapsed/expanded, not hilighted
                    return;
                }

                if (info != null) // did the user hit a node?
                {
                    node = info.Node;

                    if (tree_hit_info!=null && tree_hit_info.Column != null && 
                        tree_hit_info.Column.FieldName == ContentBrowserColumns.LegendFieldName)
                    {
                        // user expand / collapse color level
                        return;
                    }

                    if ((Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0) // no control or shift key - user just selects
                    {
                        list.Activate(node);
                    }
                }
                else // empty area - deselect
                {
                    // Clicking an empty area collapses a multi-selection back to the activated
                    // node, while a single selection is left alone.
                    if (list.Selection.Count > 1) // only process when more than 1
                    {
                        list.Selection.Set(list.ActivatedNode);
                        list.FocusedNode = list.ActivatedNode;
                    }
                }
            }
        }

        /// <summary>
        /// Determines what happens when key is pressed and the treelist has focus
        /// </summary>
        /// <param name="sender">The generic object</param>
        /// <param name="e">The key event argument</param>
        private void mTreeList_KeyDown(object sender, KeyEventArgs e)
        {
            TreeList list = sender as TreeList;
            if (list == null)
                return;

            if (e.Control) // user is control-selecting
            {
                // Ctrl or Shift key presses set an anchor at the focused node so a later
                // shift-click has a starting point.
                if (mShiftStartNode == null) // user has not shift or control-selected with mouse first
                    mShiftStartNode = GetShiftStartNode(list.FocusedNode); // set the shift start node to currently focused node
            }

            if (e.KeyCode == Keys.ShiftKey) // user is shift-selecting
            {
                if (mShiftStartNode == null)
                    mShiftStartNode = GetShiftStartNode(list.FocusedNode);
            }
        }

        /// <summary>
        /// Resets the shift-selection anchor when the data is replaced
        /// </summary>
        /// <param name="sender">The generic object</param>
        /// <param name="e">The event argument</param>
        private void mTreeList_DataReplaced(object sender, EventArgs e)
        {
            // Nodes of replaced data are no longer valid, so the anchor is cleared.
            mShiftStartNode = null;
        }

        /// <summary>
        /// Highlights the activated node when it or one of its parents is expanded
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void mTreeList_AfterExpand(object sender, NodeEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            if (null != list)
            {
                if (null != list.ActivatedNode)
                {
                    // Re-highlights the activated node when it, or a node it sits under, is
                    // expanded.
                    if (list.ActivatedNode.HasAsParent(e.Node) || list.ActivatedNode == e.Node)
                    {
                        list.HighlightNode(list.ActivatedNode);
                        mNodeHighlighted = true;
                    }
                }
            }
        }

        private void list_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            ContentBrowserTreeList list = sender as ContentBrowserTreeList;
            if (null != list)
            {
                // Command updates are skipped while nodes are being rebuilt, since focus changes
                // then come from the rebuild rather than from the user.
                if (!list.IsBuildingNodes)
                {
                    if (((NodeEventArgs)e).Node != null)
                    {
                        list.AdjustRelatedCommand(((NodeEventArgs)e).Node.Tag as IDocumentElement);
                    }
                }
            }
        }

        /// <summary>
        /// Get shift start node
        /// </summary>
        /// <param name="treeListNode">The tree list node</param>
        /// <returns>The shift start node</returns>
        private TreeListNode GetShiftStartNode(TreeListNode treeListNode)
        {
            TreeListNode shiftStartNode = treeListNode;

            if (shiftStartNode != null)
            {
                // A comparison-result node cannot be an anchor, so its parent is used instead;
                // this matches the range logic, which drops comparison results.
                IComparisonResult operationResult = shiftStartNode.Tag as IComparisonResult;

                if (operationResult != null)
                {
                    shiftStartNode = shiftStartNode.ParentNode;
                }
            }

            return shiftStartNode;
        }

        #region IFunctor Members

        /// <summary>
        /// Apply to a certain tree list
        /// </summary>
        /// <param name="treeList">The tree list to be applied to</param>
        public void ApplyTo(TreeList treeList)
        {
            ContentBrowserTreeList list = treeList as ContentBrowserTreeList;

            if (null != list)
            {
                treeList.KeyDown += new KeyEventHandler(mTreeList_KeyDown);
                list.MouseUpFired += new MouseEventHandler(mTreeList_MouseUpFired);
                list.MouseDown += new MouseEventHandler(list_MouseDown);
                list.MouseDownFired += new MouseEventHandler(mTreeList_MouseDownFired);
                list.DataReplaced += new EventHandler(mTreeList_DataReplaced);
                list.NodeMouseClicked += new MouseEventHandler(mTreeList_MouseClick);
                list.AfterExpand += new NodeEventHandler(mTreeList_AfterExpand);
                list.FocusedNodeChanged += 
                    new FocusedNodeChangedEventHandler(list_FocusedNodeChanged);
            }
        }

        /// <summary>
        /// Release from a certain tree list
        /// </summary>
        /// <param name="treeList">The tree list to be released</param>
        public void ReleaseFrom(TreeList treeList)
        {
            ContentBrowserTreeList list = treeList as ContentBrowserTreeList;

            if (null != list)
            {
                // Removing a handler with a new delegate works because delegates compare equal by
                // target and method; this must mirror ApplyTo exactly.
                treeList.KeyDown -= new KeyEventHandler(mTreeList_KeyDown);

                list.MouseUpFired -= new MouseEventHandler(mTreeList_MouseUpFired);
                list.MouseDown -= new MouseEventHandler(list_MouseDown);
                list.MouseDownFired -= new MouseEventHandler(mTreeList_MouseDownFired);
                list.DataReplaced -= new EventHandler(mTreeList_DataReplaced);
                list.NodeMouseClicked -= new MouseEventHandler(mTreeList_MouseClick);
                list.AfterExpand -= new NodeEventHandler(mTreeList_AfterExpand);
                list.FocusedNodeChanged -= 
                    new FocusedNodeChangedEventHandler(list_FocusedNodeChanged);
            }
        }

        #endregion
    }
}
