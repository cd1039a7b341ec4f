/*
 * Keeps child rows for sheet comparison results under the sheet rows they were made from,
 * following the document event manager's created, modified, deleted and selected events.
 * mResultNodeMap ties each result to its row so later events can find it. A result whose source
 * sheet has no row yet is held in mLazyResults and placed the next time the tree's data is
 * replaced. Selection runs the other way: selecting one comparison row sends
 * ComparisonResultSelected with it, and any other selection sends null. ApplyTo must run before
 * ReleaseFrom, which uses the fields it sets.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.ContentBrowser.UI;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using System.Globalization;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.ContentBrowser.VisitorSeries;

namespace Autodesk.Takeoff.ContentBrowser.VisitorSeries
{
    class CompareVisitor : IFunctor<TreeList>
    {        
        private ITakeoffInstance mTakeoffInstance;
        private ContentBrowserTreeList mTreeList;

        private Dictionary<IComparisonResult, TreeListNode> mResultNodeMap = new Dictionary<IComparisonResult, TreeListNode>();
        private IList<IComparisonResult> mLazyResults = new List<IComparisonResult>();


        #region private methods
        /// <summary>
        /// Resolves an href to a section through the active project's document manager, then to
        /// that section's row. A null or empty href, or an unknown section, gives null. Both
        /// callers check ActiveProject first because it is dereferenced here.
        /// </summary>
        private TreeListNode FindNode(string href)
        { 
            TreeListNode resultNode = null;
            if(!string.IsNullOrEmpty(href))
            {
                IDocumentManager docManager = mTakeoffInstance.ActiveProject.DocumentManager;
                ISection sourceSection = docManager.FindSection(href);
                if(sourceSection != null)
                {
                    resultNode = mTreeList.FindNode(sourceSection);
                }
            }

            return resultNode;
        }
       
        /// <summary>
        /// Only sheet and shape sheet rows receive comparison children. For any other parent, null
        /// is returned and the result is not mapped. The row is tagged with the result so the
        /// selection and event handlers can recognise it.
        /// </summary>
        private TreeListNode AddCompareToNode(IComparisonResult result, TreeListNode parentNode)
        {
            ContentBrowserTreeListNode sheetNode = parentNode as ContentBrowserTreeListNode;
            if (sheetNode == null)
            {
                return null;
            }

            if (sheetNode.SectionType != SectionType.Sheet && sheetNode.SectionType != SectionType.ShapeSheet)
            {
                return null;
            }

            TreeListNode node = mTreeList.AppendNode(null, parentNode);

            UpdateCompareProperties(node, result);
            
            node.Tag = result;

            // Adding the same result again points the map at the new row. The earlier row stays in
            // the tree but is no longer reachable through the map.
            if(mResultNodeMap.ContainsKey(result))
            {
                mResultNodeMap[result] = node;
            }
            else
            {
                mResultNodeMap.Add(result, node);
            }

            return node;
        }
        
        /// <summary>
        /// Fills the title, compare time in the current culture, and added and deleted counts. A
        /// missing key or a null item shows 0. "N0" adds group separators and drops decimals, so
        /// 1234 shows as "1,234" under en-US.
        /// </summary>
        private void UpdateCompareProperties(TreeListNode buildNode, IComparisonResult result)
        {
            if (buildNode == null || result == null)
            {
                return;
            }
           
            buildNode[ContentBrowserColumns.TitleFieldName] = result.ComparisonName;
            buildNode[ContentBrowserColumns.DateModifiedFieldName] = result.CompareTime.ToString(CultureInfo.CurrentCulture);

            int addNum = 0;
            if (result.Differences.ContainsKey(DifferenceType.Added))
            {
                DifferenceItem di = result.Differences[DifferenceType.Added];
                if (di != null)
                {
                    addNum = di.DifferenceNumber;
                }
            }
            buildNode[ContentBrowserColumns.AdditionFieldName] = addNum.ToString("N0", CultureInfo.CurrentCulture);

            int delNum = 0;
            if (result.Differences.ContainsKey(DifferenceType.Deleted))
            {
                DifferenceItem di = result.Differences[DifferenceType.Deleted];
                if (di != null)
                {
                    delNum = di.DifferenceNumber;
                }
            }
            buildNode[ContentBrowserColumns.DeletionFieldName] = delNum.ToString("N0", CultureInfo.CurrentCulture);
        }
        #endregion
        #region event handlers
        /// <summary>
        /// When several rows are selected and any of them is a comparison row, the selection
        /// collapses to the focused node, or to that row if nothing is focused, and no notification
        /// is sent. Only a single selected comparison row is announced. Every other case announces
        /// null.
        /// </summary>
        void mTreeList_SelectionChanged(object sender, EventArgs e)
        {
            if (mTreeList.Selection.Count > 1)
            {             
                foreach (TreeListNode node in mTreeList.Selection )
                {
                    ContentBrowserTreeListNode cbNode = node as ContentBrowserTreeListNode;
                    if (cbNode != null)
                    {
                        IComparisonResult result = cbNode.Tag as IComparisonResult;
                        if (result != null)
                        {
                            if (mTreeList.FocusedNode != null)
                                mTreeList.Selection.Set(mTreeList.FocusedNode);
                            else
                                mTreeList.Selection.Set(cbNode);

                            return;
                        }
                    }
                }
            }
            if ((mTreeList.Selection.Count == 1))
            {
                IComparisonResult result = mTreeList.Selection[0].Tag as IComparisonResult;
                if (result != null)
                {
                    ((IEventNotifier)mTreeList.TakeoffInstance.TakeoffCore.DocumentEventManager).Notify("ComparisonResultSelected", new ComparisonResultEventArgs(result));
                    return;
                }
            }

            ((IEventNotifier)mTreeList.TakeoffInstance.TakeoffCore.DocumentEventManager).Notify("ComparisonResultSelected", new ComparisonResultEventArgs(null));
        }
        /// <summary>
        /// Results without a mapped row are ignored. Otherwise the row is deleted from the tree and
        /// the map entry is removed.
        /// </summary>
        void DocumentEventManager_SheetComparisonDeleted(object sender, ComparisonResultEventArgs e)
        {
            if (e.ComparisonResult == null)
            {
                return;
            }

            if (mResultNodeMap.ContainsKey(e.ComparisonResult))
            {
                TreeListNode node = mResultNodeMap[e.ComparisonResult];
                if(node != null)
                {
                    mTreeList.DeleteNode(node);
                }

                mResultNodeMap.Remove(e.ComparisonResult);
            }           
        }
        /// <summary>
        /// Without an active project the result is dropped rather than queued, since FindNode needs
        /// the document manager.
        /// </summary>
        void DocumentEventManager_SheetComparisonCreated(object sender, ComparisonResultEventArgs e)
        {
            if (e.ComparisonResult == null)
            {
                return;
            }

            if(mTakeoffInstance.ActiveProject == null)
            {
                return;
            }

            TreeListNode parentNode = FindNode(e.ComparisonResult.SourceSectionHref);
            if (parentNode != null)
            {
                // If the found row itself carries a comparison result, the new row goes under that
                // row's parent instead.
                if (parentNode.Tag is IComparisonResult)
                {
                    AddCompareToNode(e.ComparisonResult, parentNode.ParentNode);
                }
                else
                {
                    AddCompareToNode(e.ComparisonResult, parentNode);

                }
            }
            else
            {
                // No row exists yet for the source sheet, so the result waits for the next
                // DataReplaced.
                mLazyResults.Add(e.ComparisonResult);
            }
        }
        /// <summary>
        /// Focus and selection are changed only when the row is not already focused.
        /// </summary>
        void DocumentEventManager_SheetComparisonSelected(object sender, ComparisonResultEventArgs e)
        {
            if (e.ComparisonResult == null)
            {
                return;
            }

            if (mResultNodeMap.ContainsKey(e.ComparisonResult))
            {
                TreeListNode node = mResultNodeMap[e.ComparisonResult];
                if (node != null && mTreeList.FocusedNode != node)
                {
                    mTreeList.FocusedNode = node;
                    mTreeList.Selection.Set(node);
                }
            }
        }
        /// <summary>
        /// Refreshes the mapped row's columns in place rather than rebuilding it.
        /// </summary>
        void DocumentEventManager_SheetComparisonModified(object sender, ComparisonResultEventArgs e)
        {
            if (e.ComparisonResult == null)
            {
                return;
            }

            if (mResultNodeMap.ContainsKey(e.ComparisonResult))
            {
                TreeListNode node = mResultNodeMap[e.ComparisonResult];
                if (node != null)
                {
                    UpdateCompareProperties(node, e.ComparisonResult);
                }
            }
        }
        /// <summary>
        /// While there is no active project the queue is kept intact. Otherwise each queued result
        /// is placed the same way as in the created handler. Any result whose row still cannot be
        /// found is dropped when the queue is cleared.
        /// </summary>
        void mTreeList_DataReplaced(object sender, EventArgs e)
        {
            if (mLazyResults.Count > 0 && mTakeoffInstance.ActiveProject != null)
            {
                TreeListNode node;
                foreach (IComparisonResult result in mLazyResults)
                {
                    node = FindNode(result.SourceSectionHref);
                    if (node != null)
                    {
                        if (node.Tag is IComparisonResult)
                        {
                            AddCompareToNode(result, node.ParentNode);
                        }
                        else
                        {
                            AddCompareToNode(result, node);
                        }
                    }
                }

                mLazyResults.Clear();  
            }
        }
        #endregion
        #region functor interface
        /// <summary>
        /// Hosts that are not a ContentBrowserTreeList are ignored, leaving the fields unset.
        /// </summary>
        public void ApplyTo(TreeList host)
        {
            ContentBrowserTreeList cbTreeList = host as ContentBrowserTreeList;
            if (cbTreeList != null)
            {
                mTreeList = cbTreeList;
                mTakeoffInstance = cbTreeList.TakeoffInstance;

                mTreeList.SelectionChanged += mTreeList_SelectionChanged;
                mTreeList.DataReplaced += new EventHandler(mTreeList_DataReplaced);

                mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonCreated +=DocumentEventManager_SheetComparisonCreated;
                mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonDeleted += DocumentEventManager_SheetComparisonDeleted;
                mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonModified += DocumentEventManager_SheetComparisonModified;
                mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonSelected += DocumentEventManager_SheetComparisonSelected;
            }
        }

        /// <summary>
        /// Unsubscribes from the tree list stored by ApplyTo, not from the host argument. Removing
        /// with a new EventHandler works because delegates compare equal by target and method.
        /// </summary>
        public void ReleaseFrom(TreeList host)
        {
            mTreeList.SelectionChanged -= mTreeList_SelectionChanged;
            mTreeList.DataReplaced -= new EventHandler(mTreeList_DataReplaced);

            mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonCreated -= DocumentEventManager_SheetComparisonCreated;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonDeleted -= DocumentEventManager_SheetComparisonDeleted;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonModified -= DocumentEventManager_SheetComparisonModified;
            mTakeoffInstance.TakeoffCore.DocumentEventManager.SheetComparisonSelected -= DocumentEventManager_SheetComparisonSelected;
        }


        #endregion
    }
}
