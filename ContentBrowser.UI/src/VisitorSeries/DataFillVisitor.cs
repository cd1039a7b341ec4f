/*
 * Keeps a ContentBrowserTreeList in step with the active project's document elements, and passes
 * UI focus and selection back to the document manager. ApplyTo stores the tree and the core, then
 * subscribes handlers to document, project and tree events; ReleaseFrom removes them.
 * mNodesCollection maps each document element to the tree node built for it. AddNodeInLogic writes
 * that map, and the delete, activate, property-change and reorder handlers find nodes through it.
 * FillInternalNodes builds a node per element and recurses into folder children, while
 * CopyCollectiontoNode moves or copies existing nodes inside a BeginUpdate/BeginSort pair.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using System.Collections;

using Autodesk.Takeoff.Utilities.Common;
using System.Globalization;

namespace Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries
{
    /// <summary>
    /// Attached through ApplyTo and detached through ReleaseFrom; mTreeList and mTakeoffCore are
    /// set only when the host is a ContentBrowserTreeList.
    /// </summary>
    class DataFillVisitor : IFunctor<TreeList>
    {
        /// <summary>
        /// Element-to-node map used by every handler. AddNodeInLogic adds entries, deletes remove
        /// them, and the whole map is cleared on replace and on project close. Keys compare by the
        /// element type's own equality.
        /// </summary>
        private Dictionary<IDocumentElement, TreeListNode> mNodesCollection = new Dictionary<IDocumentElement, TreeListNode>();
        private ContentBrowserTreeList mTreeList;
        private ITakeoffCore mTakeoffCore;

        /// <summary>
        /// Any node value change runs an immediate BeginSort/EndSort pair, so the tree is sorted
        /// again using the edited value.
        /// </summary>
        private void mTreeList_NodeChanged(object sender, NodeChangedEventArgs e)
        {
            mTreeList.BeginSort();
            mTreeList.EndSort();
        }

        /// <summary>
        /// Turns the focused tree node into DocumentManager.FocusedElement. A document element tag
        /// is used as is, and a comparison result tag is resolved to its source section through
        /// SourceSectionHref. Every other case, including no focused node or a section that is not
        /// found, sets the focused element to null.
        /// </summary>
        private void mTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (e.Node != null)
            {
                IDocumentElement element = e.Node.Tag as IDocumentElement;
                if (element != null)
                {
                    DocumentManager.FocusedElement = element;
                }
                else
                {
                    IComparisonResult res = e.Node.Tag as IComparisonResult;
                    if (res != null)
                    {
                        IDocumentElement section = DocumentManager.FindSection(res.SourceSectionHref);
                        if (section != null)
                        {
                            DocumentManager.FocusedElement = section;
                        }
                        else
                        {
                            DocumentManager.FocusedElement = null;
                        }
                    }
                    else
                    {
                        DocumentManager.FocusedElement = null;
                    }
                }
            }
            else
            {
                DocumentManager.FocusedElement = null;
            }
        }

        /// <summary>
        /// Rebuilds the document selection from the selected nodes, resolving comparison results to
        /// their source sections. Nodes whose tag is neither type, or whose section is not found,
        /// are dropped, so the list can be shorter than the UI selection.
        /// </summary>
        private void mTreeList_SelectionChanged(object sender, EventArgs e)
        {
            List<IDocumentElement> sel = new List<IDocumentElement>();
            foreach (TreeListNode node in mTreeList.Selection)
            {
                IDocumentElement element = node.Tag as IDocumentElement;
                if (element != null)
                {
                    sel.Add(element);
                }
                else
                {
                    IComparisonResult res = node.Tag as IComparisonResult;
                    if (res != null)
                    {
                        IDocumentElement section = DocumentManager.FindSection(res.SourceSectionHref);

                        if (section != null)
                        {
                            sel.Add(section);
                        }
                    }
                }
            }
            // The list replaces the previous selection as a whole, even when it is empty because
            // nothing resolved.
            DocumentManager.Selection = sel;
        }

        /// <summary>
        /// Activating a section focuses its node and makes it the only selected node; sections with
        /// no node are ignored. Setting focus and selection can raise the tree's own focus and
        /// selection events, which write back to DocumentManager.
        /// </summary>
        private void EventManager_SectionActivated(object sender, SectionEventArgs e)
        {
            if (mNodesCollection.ContainsKey(e.Section))
            {
                TreeListNode nodeToFocus = mNodesCollection[e.Section];
                mTreeList.FocusedNode = nodeToFocus;
                mTreeList.Selection.Set(nodeToFocus);
                // For sheet sections the units, scale and size cells are refreshed on activation,
                // with scale formatted by ToString(5) as in AddNodeInLogic.
                if (e.Section is ISheetSection)
                {
                    ISheetSection sec = e.Section as ISheetSection;
                    nodeToFocus[ContentBrowserColumns.UnitsFieldName] = DocumentUnitStringConverter.ConvertToString(sec.DrawingUnit);
                    nodeToFocus[ContentBrowserColumns.ScaleFieldName] = sec.Scale.ToString(5);
                    nodeToFocus[ContentBrowserColumns.SizeFieldName] = sec.Size.ToString(); 
                }
            }
        }

        private void DocumentEventManager_FolderActivated(object sender, SectionEventArgs e)
        {
            if (mNodesCollection.ContainsKey(e.Section))
            {
                TreeListNode nodeToFocus = mNodesCollection[e.Section];
                mTreeList.FocusedNode = nodeToFocus;
                mTreeList.Selection.Set(nodeToFocus);
            }
        }

        /// <summary>
        /// Every section in the event is moved under the node of the first section's parent, or to
        /// the root when that parent is null, so all sections are treated as sharing that parent. A
        /// non-null parent must already be a key in mNodesCollection, or the indexer throws.
        /// </summary>
        private void EventManager_Reordered(object sender, SectionsEventArgs e)
        {
            if (e.Sections.Count > 0)
            {
                IDocumentElement element = e.Sections[0];
                TreeListNode parentNode = null;
                if (element.Parent != null)
                {
                    parentNode = mNodesCollection[element.Parent];
                }
                // With asChild true the nodes go under parentNode, and with DeleteSource true they
                // are moved, not copied. No new nodes are created, so the existing map entries
                // still point at the right nodes.
                CopyCollectiontoNode(GetUINodes(e.Sections), parentNode, true, true);
            }
        }

        /// <summary>
        /// Deletes the tree node of each listed element that has one and drops its map entry;
        /// elements with no node are skipped. Map entries for a deleted folder's descendants are
        /// removed only if those descendants are listed too.
        /// </summary>
        private void EventManager_SectionsDeleted(object sender, SectionsEventArgs e)
        {
            TreeListNode node;
            foreach (IDocumentElement element in e.Sections)
            {
                if (mNodesCollection.ContainsKey(element))
                {
                    node = mNodesCollection[element];
                    mTreeList.DeleteNode(node);
                    mNodesCollection.Remove(element);
                }
            }
        }

        private void EventManager_SectionsAdded(object sender, SectionsEventArgs e)
        {
            TreeListNode node;
            foreach (IDocumentElement element in e.Sections)
            {
                node = null;
                // The node goes under the parent's node when the parent has one, and at the root
                // when the parent is null or not yet mapped.
                if (element.Parent != null && mNodesCollection.ContainsKey(element.Parent))
                {
                    node = mNodesCollection[element.Parent];
                }

                // FillInternalNodes also adds the element's whole folder subtree.
                FillInternalNodes(element, node);
            }

            // Listeners are notified once for the whole batch, even when e.Sections is empty.
            mTreeList.RaiseDataReplaced();
        }

        private void EventManager_SectionsReplace(object sender, SectionsEventArgs e)
        {
            // The nodes and mNodesCollection are cleared before BeginUpdate, so the map holds
            // only nodes added by this replace.
            mTreeList.ClearNodes();
            mNodesCollection.Clear();
            // BeginUpdate and BeginSort are paired with EndSort and EndUpdate in the finally
            // block. The tree is therefore redrawn and sorted once for the batch, and never left
            // locked if building a node throws.
            mTreeList.BeginUpdate();
            mTreeList.BeginSort();
            try
            {
                TreeListNode node;
                foreach (IDocumentElement element in e.Sections)
                {
                    node = null;
                    // Parents are looked up only among nodes added earlier in this loop. The order
                    // of e.Sections therefore decides nesting.
                    if (element.Parent != null && mNodesCollection.ContainsKey(element.Parent))
                    {
                        node = mNodesCollection[element.Parent];
                    }
                    FillInternalNodes(element, node);
                }
            }
            finally
            {
                mTreeList.EndSort();
                mTreeList.EndUpdate();
                // Columns are fitted to the new content only after updates end, and listeners then
                // get one RaiseDataReplaced notice.
                mTreeList.BestFitColumns(false);
                mTreeList.RaiseDataReplaced();
            }
        }

        private void EventManager_Updated(object sender, DocumentEventArgs e)
        {
        }

        private void EventManager_Updating(object sender, DocumentEventArgs e)
        {
        }

        /// <summary>
        /// Focuses the new folder's node and opens its editor so its title can be typed at once.
        /// Editable is switched on before ShowEditor is called.
        /// </summary>
        private void EventManager_FolderCreated(object sender, SectionEventArgs e)
        {
            TreeListNode nodeToEdit = FindNode(e.Section);
            mTreeList.FocusedNode = nodeToEdit;
            mTreeList.Refresh();
            mTreeList.OptionsBehavior.Editable = true;
            mTreeList.ShowEditor();
        }

        /// <summary>
        /// Updates only the cell that matches each change's property type, reading the new value
        /// back from the element; changes for elements with no node are ignored. Legend changes
        /// refresh the takeoff count, and units or scale changes apply only to sheet sections.
        /// </summary>
        private void EventManager_PropertiesChanged(object sender, SectionPropertyChangedEventArgs e)
        {
            if (e.ChangedData != null)
            {
                foreach (PropertyChangedData data in e.ChangedData)
                {
                    if (mNodesCollection.ContainsKey(data.Element))
                    {
                        ISection section = data.Element as ISection;
                        ISheetSection sheetSection = data.Element as ISheetSection;
                        TreeListNode node = mNodesCollection[data.Element];
                        if (data.Type == TakeoffDocumentProperties.DocumentTitle)
                        {
                            node[ContentBrowserColumns.TitleFieldName] = data.Element.Title;
                        }
                        else if (data.Type == TakeoffDocumentProperties.Description)
                        {
                            node[ContentBrowserColumns.DescriptionFieldName] = data.Element.Description;
                        }
                        else if (data.Type == TakeoffDocumentProperties.DateModified)
                        {
                            node[ContentBrowserColumns.DateModifiedFieldName] = DateTimeUtility.TranslateDateToLocal(data.Element.DateModified);
                        }
                        else if (data.Type == TakeoffDocumentProperties.Legend)
                        {
                            if (section != null)
                            {
                                // N0 with the current culture gives a grouped whole number, e.g.
                                // 1234 becomes 1,234 under en-US.
                                node[ContentBrowserColumns.TakeoffFieldName] = section.TakeoffCount.ToString("N0", CultureInfo.CurrentCulture);
                            } 
                        }
                        else if (data.Type == TakeoffDocumentProperties.Units)
                        {
                            if (sheetSection != null)
                            {
                                node[ContentBrowserColumns.UnitsFieldName] = DocumentUnitStringConverter.ConvertToString(sheetSection.DrawingUnit);
                            } 
                        }
                        else if (data.Type == TakeoffDocumentProperties.Scale)
                        {
                            if (sheetSection != null)
                            {
                                node[ContentBrowserColumns.ScaleFieldName] = sheetSection.Scale.ToString();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The tree is disabled only when the event carries a project, but the map is cleared in
        /// every case; the tree nodes themselves are not removed here.
        /// </summary>
        private void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            if (e.Project != null)
            {
                mTreeList.Enabled = false;
            }
            mNodesCollection.Clear();
        }

        /// <summary>
        /// A failed load disables the tree and returns before the project check. A successful load
        /// with a project enables the tree, and a null project leaves Enabled as it was.
        /// </summary>
        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            if (e.Failed == true)
            {
                mTreeList.Enabled = false;
                return;
            }
            if (e.Project != null)
            {
                mTreeList.Enabled = true;
            }
        }

        /// <summary>
        /// Adds a node for element under UIParentNode, where a null parent means the root. It then
        /// walks a folder's Children depth first, passing the new node down as their parent, so the
        /// tree matches the folder hierarchy. A null element adds nothing.
        /// </summary>
        private void FillInternalNodes(IDocumentElement element, TreeListNode UIParentNode)
        {
            if (element == null)
                return;
            TreeListNode node = AddNodeInLogic(element, UIParentNode);
            if (node != null)
            {
                IFolder fol = element as IFolder;
                if (fol != null)
                {
                    foreach (IDocumentElement child in fol.Children)
                    {
                        FillInternalNodes(child, node);
                    }
                }
            }
        }

        private TreeListNode AddNodeInLogic(IDocumentElement element, TreeListNode parentNode)
        {
            if (element == null)
                return null;

            // AppendNode receives an empty ArrayList as node data, and the cells are then filled
            // by column field name. cNode is used below without a null check, so the tree must
            // create ContentBrowserTreeListNode instances.
            TreeListNode node = mTreeList.AppendNode(new ArrayList(12), parentNode);
            ContentBrowserTreeListNode cNode = node as ContentBrowserTreeListNode;
            node[ContentBrowserColumns.TitleFieldName] = element.Title;
            node[ContentBrowserColumns.DescriptionFieldName] = element.Description;
            node[ContentBrowserColumns.DateModifiedFieldName] = DateTimeUtility.TranslateDateToLocal(element.DateModified);
            node[ContentBrowserColumns.LegendFieldName] = true;

            ISection sec = element as ISection;
            if (sec != null)
            {
                node[ContentBrowserColumns.SizeFieldName] = sec.Size.ToString();
                node[ContentBrowserColumns.AuthorFieldName] = sec.Author;
                node[ContentBrowserColumns.TakeoffFieldName] = sec.TakeoffCount.ToString("N0", CultureInfo.CurrentCulture);
                ISheetSection secSheet = sec as ISheetSection;
                if (secSheet != null)
                {
                    node[ContentBrowserColumns.UnitsFieldName] = DocumentUnitStringConverter.ConvertToString(secSheet.DrawingUnit);
                    node[ContentBrowserColumns.ScaleFieldName] = secSheet.Scale.ToString(5);
                }
            }
            // Tag keeps the element so the focus and selection handlers can map a node back to its
            // document element.
            node.Tag = element;
            cNode.UpdateDrawingUnits();
            // Adding an element that is already a key overwrites its entry, so the map points to
            // the newest node while any older node stays in the tree.
            if (!mNodesCollection.ContainsKey(element))
            {
                mNodesCollection.Add(element, node);
            }
            else
            {
                mNodesCollection[element] = node;
            }
            return node;
        }

        /// <summary>
        /// Copy nodes by doing a deep copy into the Treelist starting from the parent node.
        /// </summary>
        /// <param name="collection">Collections of nodes to be copied.</param>
        /// <param name="node">Node to copy to.</param>
        /// <param name="asChild">If false then node to be copied to, will become a sibling.</param>
        /// <returns> The top level item. </returns>
        private TreeListNode CopyCollectiontoNode(IEnumerable<TreeListNode> collection, TreeListNode node, bool asChild, bool DeleteSource)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            TreeListNode returnNode = null;

            // With asChild false the nodes go under node's parent and are then placed right after
            // node. If node is null they go to the root and no index is set.
            TreeListNode targetParent = node;
            if (!asChild && node != null)
            {
                targetParent = node.ParentNode;
            }

            mTreeList.BeginUpdate();
            mTreeList.BeginSort();
            try
            {
                // collection may be a lazy sequence such as GetUINodes, which is enumerated again
                // by the loop below and reads mNodesCollection each time.
                RefineCollectionForMove(collection);

                foreach (TreeListNode orig in collection)
                {
                    // returnNode is the first source node enumerated, and stays null when the
                    // collection is empty.
                    if (returnNode == null)
                    {
                        returnNode = orig;
                    }

                    // MoveNode moves the existing node to targetParent, while CopyNode leaves orig
                    // where it is.
                    if (DeleteSource == true)
                    {
                        mTreeList.MoveNode(orig, targetParent);
                    }
                    else
                    {
                        mTreeList.CopyNode(orig, targetParent);
                    }

                    if (!asChild)
                    {
                        // node's index is read again on each pass. E.g. with node at index 2,
                        // every node is set to index 3, so each later node lands ahead of the
                        // earlier ones.
                        int nodenumber = 0;
                        if (node != null)
                        {
                            if (node.ParentNode == null)
                            {
                                nodenumber = mTreeList.Nodes.IndexOf(node);
                            }
                            else
                            {
                                nodenumber = node.ParentNode.Nodes.IndexOf(node);
                            }
                            mTreeList.SetNodeIndex(orig, nodenumber + 1);
                        }
                    }
                }
            }
            finally
            {
                mTreeList.EndSort();
                mTreeList.EndUpdate();
            }
            return returnNode;
        }

        /// <summary>
        /// Lazily yields each element's node in input order and stops at the first null map value.
        /// Every element must already be a key, or the indexer throws KeyNotFoundException during
        /// enumeration.
        /// </summary>
        private IEnumerable<TreeListNode> GetUINodes(IEnumerable<IDocumentElement> elements)
        {
            if (mNodesCollection == null)
            {
                yield break;
            }
            foreach (IDocumentElement element in elements)
            {
                TreeListNode treeNode = mNodesCollection[element];
                if (treeNode != null)
                {
                    yield return treeNode;
                }
                else
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Refines a collection for a move: Since the parent is also being moved the child
        /// who may be in the list can be omitted.
        /// </summary>
        /// <param name="nodeList"> List to refine. </param>
        public void RefineCollectionForMove(IEnumerable<TreeListNode> nodeList)
        {
            // Copies the sequence into a local list so membership can be tested with Contains.
            List<TreeListNode> listOfNodes = new List<TreeListNode>();
            foreach (TreeListNode sec in nodeList)
            {
                listOfNodes.Add(sec);
            }

            if (listOfNodes == null)
            {
                throw new ArgumentException("collection");
            }

            List<TreeListNode> itemsToOmit = new List<TreeListNode>();
            foreach (TreeListNode sec in listOfNodes)
            {
                // Walks up from each node and marks it as soon as any ancestor is also in the
                // list. E.g. with a folder and its grandchild both listed, only the folder remains
                // in listOfNodes.
                for (TreeListNode ancestor = sec; ancestor.ParentNode != null; ancestor = ancestor.ParentNode)
                {
                    if (listOfNodes.Contains(ancestor.ParentNode))
                    {
                        itemsToOmit.Add(sec);
                        break;
                    }
                }
            }

            foreach (TreeListNode item in itemsToOmit)
            {
                listOfNodes.Remove(item);
            }
        }

        /// <summary>
        /// Read from the active project on every access, and null when no project is active.
        /// </summary>
        private IDocumentManager DocumentManager
        {
            get
            {
                ITakeoffProject project = mTakeoffCore.TakeoffInstance.ActiveProject;
                if (project != null)
                {
                    return project.DocumentManager;
                }
                return null;
            }
        }

        #region IFunctor<TreeList> Members

        /// <summary>
        /// Only a ContentBrowserTreeList host is wired up; any other TreeList is ignored. Document
        /// and project events are subscribed only when the instance, the core and the active
        /// project's DocumentManager are all present. The three tree events are subscribed whenever
        /// the host type matches.
        /// </summary>
        public void ApplyTo(TreeList host)
        {
            ContentBrowserTreeList treeList = host as ContentBrowserTreeList;
            if (treeList != null)
            {
                mTreeList = treeList;
                mTakeoffCore = treeList.TakeoffInstance.TakeoffCore;
                if (mTreeList.TakeoffInstance != null && mTreeList.TakeoffInstance.TakeoffCore != null && mTreeList.TakeoffInstance.ActiveProject.DocumentManager != null)
                {
                    mTakeoffCore.DocumentEventManager.SectionsReplace += EventManager_SectionsReplace;
                    mTakeoffCore.DocumentEventManager.SectionsAdded += EventManager_SectionsAdded;
                    mTakeoffCore.DocumentEventManager.SectionsDeleted += EventManager_SectionsDeleted;
                    mTakeoffCore.DocumentEventManager.Reordered += EventManager_Reordered;
                    mTakeoffCore.DocumentEventManager.SectionActivated += EventManager_SectionActivated;
                    mTakeoffCore.DocumentEventManager.PropertiesChanged += EventManager_PropertiesChanged;
                    mTakeoffCore.DocumentEventManager.Updating += EventManager_Updating;
                    mTakeoffCore.DocumentEventManager.Updated += EventManager_Updated;
                    mTakeoffCore.DocumentEventManager.FolderCreated += EventManager_FolderCreated;
                    mTakeoffCore.DocumentEventManager.FolderActivated += DocumentEventManager_FolderActivated;

                    
                    mTakeoffCore.ProjectEventManager.Closed += ProjectEventManager_Closed;
                    mTakeoffCore.ProjectEventManager.Loaded += ProjectEventManager_Loaded;
                }
                treeList.NodeChanged += mTreeList_NodeChanged;
                treeList.SelectionChanged += mTreeList_SelectionChanged;
                treeList.FocusedNodeChanged += mTreeList_FocusedNodeChanged;
            }
        }

        /// <summary>
        /// Removes the handlers ApplyTo adds. The document and project handlers are removed
        /// whenever mTakeoffCore is set, which ApplyTo does for any ContentBrowserTreeList host
        /// even when it skipped subscribing them.
        /// </summary>
        public void ReleaseFrom(TreeList host)
        {
            if (mTakeoffCore != null)
            {
                mTakeoffCore.DocumentEventManager.SectionsReplace -= EventManager_SectionsReplace;
                mTakeoffCore.DocumentEventManager.SectionsAdded -= EventManager_SectionsAdded;
                mTakeoffCore.DocumentEventManager.SectionsDeleted -= EventManager_SectionsDeleted;
                mTakeoffCore.DocumentEventManager.Reordered -= EventManager_Reordered;
                mTakeoffCore.DocumentEventManager.SectionActivated -= EventManager_SectionActivated;
                mTakeoffCore.DocumentEventManager.PropertiesChanged -= EventManager_PropertiesChanged;
                mTakeoffCore.DocumentEventManager.Updating -= EventManager_Updating;
                mTakeoffCore.DocumentEventManager.Updated -= EventManager_Updated;
                mTakeoffCore.DocumentEventManager.FolderCreated -= EventManager_FolderCreated;
                mTakeoffCore.DocumentEventManager.FolderActivated -= DocumentEventManager_FolderActivated;
                
                
                mTakeoffCore.ProjectEventManager.Closed -= ProjectEventManager_Closed;
                mTakeoffCore.ProjectEventManager.Loaded -= ProjectEventManager_Loaded;
            }
            mTreeList.NodeChanged -= mTreeList_NodeChanged;
            mTreeList.SelectionChanged -= mTreeList_SelectionChanged;
            mTreeList.FocusedNodeChanged -= mTreeList_FocusedNodeChanged;
        }

        #endregion

        /// <summary>
        /// Returns the mapped node, or null for a null or unmapped element; unlike the indexer, it
        /// does not throw for a missing key.
        /// </summary>
        public TreeListNode FindNode(IDocumentElement element)
        {
            if (element != null)
            {
                if (mNodesCollection.ContainsKey(element))
                {
                    return mNodesCollection[element];
                }
            }
            return null;
        }
    }
}
