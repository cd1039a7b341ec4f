using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Workbook.Utilities;

namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// Keeps the summary sheet and one summary view per top-level group in step with the takeoff
    /// tree. The entity-to-node and expand maps must be kept in step with the tree lists; a stale
    /// entry would make later calls update or move a node that is no longer shown.
    /// </summary>
    internal class SummaryViewUpdateProvider : BaseViewUpdateProvider
    {
        private SummaryViewProcessor mProcessor;

        //The Dictionary to record all the nodes in the summary sheet.
        private IDictionary<ITakeoffEntity, WorkbookTreeListNode> mSummarySheetNodes =
            new Dictionary<ITakeoffEntity, WorkbookTreeListNode>();

        //The Dictionary to record all the nodes in the summary view.
        private IDictionary<ITakeoffEntity, WorkbookTreeListNode> mSummaryViewNodes =
            new Dictionary<ITakeoffEntity, WorkbookTreeListNode>();

        //The Dictionary record all the summary sheet nodes are expanded.
        private IDictionary<ITakeoffEntity, Boolean> mSummarySheetNodesExpand
            = new Dictionary<ITakeoffEntity, Boolean>();

        //The Dictionary record all the summary view nodes are expanded.
        private IDictionary<ITakeoffEntity, Boolean> mSummaryViewNodesExpand
            = new Dictionary<ITakeoffEntity, Boolean>();

        //The Dictionary record which root takeoff group is created.
        private IDictionary<ITakeoffGroup, WorkbookTreeList> mSummaryViewTreeLists
            = new Dictionary<ITakeoffGroup, WorkbookTreeList>();

        /// <summary>
        /// Construct function.
        /// </summary>
        /// <param name="processor">Solution designer processor preference.</param>
        public SummaryViewUpdateProvider(SummaryViewProcessor processor)
            : base(processor)
        {
            mProcessor = processor;
        }

        #region IViewUpdateProvider Member

        /// <summary>
        /// Update Summary Sheet and Summary View after ActivePtoject has been changed.
        /// </summary>
        /// <param name="root">The ITakeoffRoot object that Summary Sheet and Summary View use to generate theirselves.Current
        /// the Summary Sheet and Summary View use the ActiveProject to create tranformat nodes.If this argument is null,method will do nothing.</param>
        /// <param name="clear">A boolean value specify whether clear all the parts of SummarySheet and SummaryView on this step.</param>
        public override void Update(ITakeoffRoot root, Boolean clear)
        {
            if (clear)
            {
                // Clear empties every map and removes all views, so a cleared update rebuilds
                // everything from the root. Without clearing, existing nodes are found in the maps
                // and reused or moved rather than added again.
                Clear(); 
            }
            if (root == null)
            {
                return;
            }

            // The summary sheet shows the whole root, while each group directly under the root
            // gets its own summary view below.
            WorkbookTreeList summarySheetTreeList = CommonInterfacesProvider.Instance.Workbook.SummaryTreeList;
            if (summarySheetTreeList != null)
            {
                summarySheetTreeList.Tag = root;
                // Rows are added between BeginUpdateAndSort and EndUpdateAndSort so the list is
                // sorted and redrawn once rather than once per node.
                summarySheetTreeList.BeginUpdateAndSort();
                foreach (ITakeoffEntity item in root.Children)
                {
                    // A null parent node means the entity becomes a top-level row; passing false
                    // for modifyOnly lets missing nodes be created.
                    ToNode(summarySheetTreeList, null, item, TreeListType.SummarySheet, false);
                }
                summarySheetTreeList.EndUpdateAndSort(true);
            }


            foreach (ITakeoffEntity item in root.Children)
            {
                ITakeoffGroup group = item as ITakeoffGroup;
                if (group != null)
                {
                    // Only groups get a summary view; other entities directly under the root
                    // appear in the summary sheet only.
                    CreateSummaryView(group, false);
                }
            }
        }

        /// <summary>
        /// Expand a node and all its children.
        /// </summary>
        /// <param name="node">WorkbookTreeListNode that user want to expand.</param>
        /// <param name="type">Specify the node will be expanded in which tree list.</param>
        public override void ExpandNode(WorkbookTreeListNode node, TreeListType type)
        {
            if (node == null)
            {
                return;
            }
            ITakeoffEntity entity = node.Tag as ITakeoffEntity;
            if (entity == null)
            {
                return;
            }
            // IsUpdating guards against re-entry, for example a node-expanded event raised while
            // this method is adding child nodes. It is cleared on both return paths below, so
            // every new early return after it must clear it too.
            if (mProcessor.IsUpdating)
            {
                return;
            }
            mProcessor.IsUpdating = true;

            // An entity with no visible child that is not an assembly has nothing to show, so the
            // expand request is dropped and no expand flag is recorded.
            if (!CanExpand(entity))
            {
                mProcessor.IsUpdating = false;
                return;
            }

            if (type == TreeListType.SummarySheet)
            {
                // The flag must be set before ToNode runs, because ToNode reads it through
                // IsExpanded to decide whether to build the children.
                mSummarySheetNodesExpand[entity] = true;
            }
            else if (type == TreeListType.SummaryView)
            {
                mSummaryViewNodesExpand[entity] = true;
            }
            node.TreeList.BeginUpdateAndSort();
            // The node is passed again under its own parent, so CreateNode finds it in the map and
            // keeps it in place, and ToNode then adds the children now that the entity is flagged
            // as expanded.
            ToNode(node.TreeList, node.ParentNode as WorkbookTreeListNode, entity, type, false);
            node.TreeList.EndUpdateAndSort(true);

            mProcessor.IsUpdating = false;
        }

        /// <summary>
        /// Update the a Summary View with given evnrty.
        /// </summary>
        /// <param name="entity">ITakeoffEntity object to specify which view will be updated.</param>
        public override void UpdateView(ITakeoffEntity entity)
        {
            ITakeoffGroup group = entity as ITakeoffGroup;
            if (group == null)
            {
                return;
            }
            WorkbookTreeList summaryViewTreeList = null;
            // A group without a recorded view is not shown, for example because it was invisible
            // when its view was to be created, so there is nothing to lock, dim or rename.
            if (!mSummaryViewTreeLists.TryGetValue(group, out summaryViewTreeList))
            {
                return;
            }
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            workbook.LockView(summaryViewTreeList, group.Locked);
            if (group.Visible)
            {
                workbook.LightView(summaryViewTreeList);
            }
            else
            {
                workbook.DimView(summaryViewTreeList);
            }
            // The view caption follows the group's name, the same value CreateSummaryView uses when
            // it adds or renames the view, and the one a tab rename changes.
            workbook.RenameView(summaryViewTreeList, group.Name);
        }

        /// <summary>
        /// Save columns information for SummarySheet.
        /// </summary>
        public override void SaveColumnsInfo()
        {
            ITakeoffProject activeProejct = CommonInterfacesProvider.Instance.ActiveProject;
            if (activeProejct == null)
            {
                return;
            }
            ITakeoffProjectSettings projectSettings = activeProejct.ProjectSettings;
            if (projectSettings != null)
            {
                WorkbookTreeList summarySheetTreeList = CommonInterfacesProvider.Instance.Workbook.SummaryTreeList;
                projectSettings.WbSummaryColumnList = ColumnInfoManager.GetColumnsInfo(summarySheetTreeList);
            }
        }

        #endregion

        #region Update Node

        /// <summary>
        /// Modify the takeoff observered nodes' WBS name.
        /// This method must be override to update Summary 
        /// Sheet and all Summary Views.
        /// </summary>
        /// <param name="entities">Entities which should modify title.</param>
        /// <param name="newName">The new name as cell data.</param>
        public override void WBSModify(IList<ITakeoffEntity> entities, String newName)
        {
            if (entities == null)
            {
                return;
            }
            foreach (ITakeoffEntity entity in entities)
            {
                ITakeoffGroup group = entity as ITakeoffGroup;
                if (group != null)
                {
                    WorkbookTreeList summaryViewTreeList = null;
                    if (mSummaryViewTreeLists.TryGetValue(group, out summaryViewTreeList))
                    {
                        CommonInterfacesProvider.Instance.Workbook.RenameView(summaryViewTreeList, group.Name);
                    }
                }
                // Both maps are updated because the same entity can have one node in the sheet and
                // another in its group's view.
                SetCellDataForWBSColumn(mSummarySheetNodes, entity);
                SetCellDataForWBSColumn(mSummaryViewNodes, entity);
            }  
        }

        /// <summary>
        /// Set the Node cell data for WBS column.
        /// </summary>
        /// <param name="summaryNodes">The dictionary of nodes that to dispose in Summary Sheet or Summary View.</param>
        /// <param name="entity"></param>
        private void SetCellDataForWBSColumn(IDictionary<ITakeoffEntity, WorkbookTreeListNode> summaryNodes, ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            WorkbookTreeListNode node = null;
            String wbsName;
            if (summaryNodes.TryGetValue(entity, out node))
            {
                // The WBS cell holds the concatenated WBS, so a change to one entity's WBS alters
                // the shown value of every descendant. That is why the method recurses into the
                // children below.
                wbsName = ConcatenatedWBS.getConcatenatedWBS(entity);
                node.SetCellData((int)SummaryViewColumn.WBSName, wbsName);
                node.Name = wbsName;
            }

            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {                
                // Component rows are refreshed with the component's own WBS rather than the
                // concatenated one, matching how ToNode fills them.
                ITakeoffEntityProcessor processor = CommonInterfacesProvider.Instance.TakeoffInstance.ActiveProject.EntityProcessor;
                if (processor != null)
                {
                    // Does the newEntity have any components? this will only happen if a previous item
                    //  was changed to an assembly item
                    IEnumerable<ITakeoffComponent> components = processor.GetCompnents(item);
                    foreach (ITakeoffComponent component in components)
                    {
                        if (summaryNodes.TryGetValue(component, out node))
                        {
                            node.SetCellData((int)SummaryViewColumn.WBSName, component.WBS);
                            node.Name = component.WBS;
                        }
                    }
                }
            }

            foreach (ITakeoffEntity childEntity in entity.Children)
            {
                SetCellDataForWBSColumn(summaryNodes, childEntity);
            }
        }

        /// <summary>
        /// Modify the Takeoff Observered nodes' name.
        /// This method must be oevrride to update Summary
        /// Sheet and all Summary Views.
        /// </summary>
        /// <param name="entities">Entities which should modify name.</param>
        /// <param name="newName">The new name as cell data.</param>
        public override void NameModify(IList<ITakeoffEntity> entities, String newName)
        {
            if (entities == null)
            {
                return;
            }
            WorkbookTreeListNode node = null;
            foreach (ITakeoffEntity entity in entities)
            {
                node = null;
                // The name is written to the sheet node, the view caption (when the entity is a
                // root group with a view) and the view node. An entity missing from any of these
                // is skipped there.
                if (mSummarySheetNodes.TryGetValue(entity, out node))
                {
                    node.SetCellData((int)SummaryViewColumn.Name, newName);
                }
                ITakeoffGroup group = entity as ITakeoffGroup;
                if (group != null)
                {
                    WorkbookTreeList summaryViewTreeList = null;
                    if (mSummaryViewTreeLists.TryGetValue(group, out summaryViewTreeList))
                    {
                        CommonInterfacesProvider.Instance.Workbook.RenameView(summaryViewTreeList, newName);
                    }
                }
                WorkbookTreeListNode summaryViewNode = null;
                if (mSummaryViewNodes.TryGetValue(entity, out summaryViewNode))
                {
                    summaryViewNode.SetCellData((int)SummaryViewColumn.Name, newName);
                }   
            }
        }

        public override void RemarksModify(ITakeoffEntity entity, String newValue)
        {
            WorkbookTreeListNode node = null;
            // Remarks are written to every tree that currently has a node for the entity; an
            // entity without a node is ignored.
            if (mSummarySheetNodes.TryGetValue(entity, out node))
            {
                node.SetCellData((int)SummaryViewColumn.Remarks, newValue);
            }
            WorkbookTreeListNode summaryViewNode = null;
            if (mSummaryViewNodes.TryGetValue(entity, out summaryViewNode))
            {
                summaryViewNode.SetCellData((int)SummaryViewColumn.Remarks, newValue);
            }
        }

        public override void EntityStateModified(ICollection<ITakeoffEntity> entities)
        {
            foreach (ITakeoffEntity entity in entities)
            {
                EntityDataModified(entity);
            }
        }

        #endregion

        #region Selection

        public override void UpdateSelection(IEnumerable<ITakeoffEntity> entities, Boolean selected)
        {
            UpdateSelection(entities, selected, false, null);
        }

        public override void UpdateSelection(IEnumerable<ITakeoffEntity> entities, 
            Boolean selected, Boolean descriptionOnly, WorkbookTreeList currentTreeList)
        {
            if (entities == null)
            {
                return;
            }

            WorkbookTreeList summaryTreeList = CommonInterfacesProvider.Instance.Workbook.SummaryTreeList;
            // Selection updates are batched in every tree list except the one the user is working
            // in, which keeps its own selection.
            if (summaryTreeList != null && summaryTreeList != currentTreeList)
            {
                summaryTreeList.CellSelection.BeginUpdate();
            }
            foreach (WorkbookTreeList tmpList in mSummaryViewTreeLists.Values)
            {
                if (tmpList != currentTreeList)
                {
                    tmpList.CellSelection.BeginUpdate();
                }
            }

            if (selected)
            {
                // A new selection first clears the old one everywhere except currentTreeList, so
                // selecting replaces rather than adds to the previous selection.
                ClearSelection(currentTreeList);
            }

			foreach (ITakeoffEntity entity in entities)
            {
                WorkbookTreeListNode sheetNode = null;

                if (mSummarySheetNodes.TryGetValue(entity, out sheetNode))
                {
                    WorkbookTreeList nodeTreeList = sheetNode.TreeList;
                    if (nodeTreeList != null && nodeTreeList != currentTreeList)
                    {
                        if (selected)
                        {
                            if (descriptionOnly)
                            {
                                // In description-only mode just the description cell is selected;
                                // otherwise the whole row range is selected.
                                nodeTreeList.CellSelection.Add(nodeTreeList.DescriptionColumn, sheetNode);
                            }
                            else
                            {
                                nodeTreeList.CellSelection.AddRange(sheetNode);
                            }
                        }
                        else
                        {
                            nodeTreeList.CellSelection.RemoveRange(sheetNode);
                        }
                    }
                }

                WorkbookTreeListNode viewNode = null;

                if (mSummaryViewNodes.TryGetValue(entity, out viewNode))
                {
                    WorkbookTreeList nodeTreeList = viewNode.TreeList;
                    if (nodeTreeList != null && nodeTreeList != currentTreeList)
                    {
                        if (selected)
                        {
                            if (descriptionOnly)
                            {
                                nodeTreeList.CellSelection.Add(nodeTreeList.DescriptionColumn, viewNode);
                            }
                            else
                            {
                                nodeTreeList.CellSelection.AddRange(viewNode);
                            }
                        }
                        else
                        {
                            nodeTreeList.CellSelection.RemoveRange(viewNode);
                        }  
                    }
                }
            }

            // EndUpdate is called on every list, including currentTreeList, which received no
            // BeginUpdate above.
            if (summaryTreeList != null)
            {
                summaryTreeList.CellSelection.EndUpdate(false);
            }
            foreach (WorkbookTreeList list in mSummaryViewTreeLists.Values)
            {
                list.CellSelection.EndUpdate(false);
            }
        }
        #endregion

        #region Clear

        /// <summary>
        /// Clear Summary Sheet and Summary View.
        /// </summary>
        public override void Clear()
        {
            // The expand maps are cleared too, so after a clear every node is rebuilt collapsed.
            mSummarySheetNodes.Clear();
            mSummaryViewNodes.Clear();
            mSummaryViewTreeLists.Clear();
            mSummarySheetNodesExpand.Clear();
            mSummaryViewNodesExpand.Clear();
            // Removes every workbook view; the matching tree-list map was emptied above, so the
            // two stay in step.
            CommonInterfacesProvider.Instance.Workbook.RemoveAll();
        }

        /// <summary>
        /// Clear the selection of each tree list in the takeoff workbook.
        /// </summary>
        /// <param name="currentTreeList">If is not null, will not clear the seletion of this given list.
        /// We need this argument because: when works in the normal mode which is not multi-user, the 
        /// selection is set to a null reference when select other entity, but when works in multi-user,
        /// the selection is set to a empty string, this will cause the selection in the tree will be clear
        /// when other user create or delete an entity.</param>
        public void ClearSelection(WorkbookTreeList currentTreeList)
        {
            WorkbookTreeList summaryTreeList = CommonInterfacesProvider.Instance.Workbook.SummaryTreeList;
            if (summaryTreeList != null && summaryTreeList != currentTreeList)
            {
                summaryTreeList.CellSelection.Clear();
            }
            foreach (WorkbookTreeList list in mSummaryViewTreeLists.Values)
            {
                if (list != currentTreeList)
                {
                    list.CellSelection.Clear();
                }
            }
        }

        #endregion

        /// <summary>
        /// Update the comfiguration style for nodes and their columns' states.
        /// </summary>
        /// <param name="entity">Node data object to update.</param>
        public override void EntityDataModified(ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            // Visibility is worked out once and used for both trees. A node whose entity turned
            // invisible is hidden by SetData rather than removed.
            Boolean visible = IsVisible(entity);
            WorkbookTreeListNode node = null;
            mSummarySheetNodes.TryGetValue(entity, out node);
            if (node != null)
            {
                SetData(node, entity, visible);
            }
            ITakeoffGroup group = entity as ITakeoffGroup;    
            if (group != null)
            {
                // A group's own view caption, lock state and dimming are refreshed together with
                // its rows.
                UpdateView(group);
            }
            WorkbookTreeListNode summaryViewNode = null;
            mSummaryViewNodes.TryGetValue(entity, out summaryViewNode);
            if (summaryViewNode != null)
            {
                SetData(summaryViewNode, entity, visible);
            }
        }

        /// <summary>
        /// Update the parent node of the given entity for Summary Sheet and Summary View.
        /// </summary>
        /// <param name="newEntity">Entity which need to update tree list view.</param>
        /// <param name="modifyOnly">If is true, will not add node when node is not in the workbook.</param>
        public override void EntityUpdate(ITakeoffEntity newEntity, Boolean modifyOnly)
        {
            if (newEntity == null || newEntity.Parent == null)
            {
                return;
            }
            WorkbookTreeListNode parentNode = null;
            // A child of the root has no parent node, so a null parentNode is passed and the
            // entity becomes a top-level row of the sheet.
            if (mSummarySheetNodes.TryGetValue(newEntity.Parent, out parentNode) ||
                newEntity.Parent is ITakeoffRoot)
            {
                UpdateSummarySheet(parentNode, newEntity, modifyOnly);
            }
            // A top-level group owns a whole view, which CreateSummaryView builds or rebuilds; it
            // never appears as a node inside a view, so the method returns here.
            if (newEntity.Parent is ITakeoffRoot && newEntity is ITakeoffGroup)
            {
                CreateSummaryView(newEntity as ITakeoffGroup, modifyOnly);
                return;
            }
            else if (newEntity.Parent is ITakeoffGroup && newEntity.Parent.Parent is ITakeoffRoot)
            {
                ITakeoffGroup group = newEntity.Parent as ITakeoffGroup;
                if (mSummaryViewTreeLists.ContainsKey(group))
                {
                    UpdateSummaryView(mSummaryViewTreeLists[group],
                        null, newEntity, modifyOnly);
                }
            }
            // Deeper entities go under their parent's view node. This lookup fails for the case
            // just above, because a top-level group has no view node.
            if (mSummaryViewNodes.TryGetValue(newEntity.Parent, out parentNode))
            {
                UpdateSummaryView(parentNode.TreeList,
                    parentNode, newEntity, modifyOnly);
            }
        }

        /// <summary>
        /// Remove nodes from the tree lists by the given entity list.
        /// </summary>
        /// <param name="entities">All the entities which need to remove from the tree lists.</param>
        public override void RemoveTreeNodes(IEnumerable<ITakeoffEntity> entities)
        {
            if (entities == null)
            {
                return;
            }
            foreach (ITakeoffEntity entity in entities)
            {
                // Selection is removed from the whole list before nodes are deleted, so no tree
                // keeps a selected range on a deleted node.
                UpdateSelection(entities, false);

                // Children are removed first, depth first, so their map entries are dropped before
                // the parent node is deleted.
                RemoveTreeNodes(entity.Children);

                WorkbookTreeListNode sheetNode = null;
                mSummarySheetNodes.TryGetValue(entity, out sheetNode);
                if (sheetNode != null)
                {
                    WorkbookTreeList treeList = sheetNode.TreeList;
                    if (treeList != null)
                    {
                        treeList.DeleteNode(sheetNode);
                    }
                    mSummarySheetNodes.Remove(entity);
                }

                ITakeoffGroup group = entity as ITakeoffGroup;
                
                // If the entity is a top-level group, its whole view is removed together with its
                // view nodes; otherwise only its own view node is deleted.
                if (!DeleteTreeList(group))
                {
                    WorkbookTreeListNode viewNode = null;
                    mSummaryViewNodes.TryGetValue(entity, out viewNode);
                    if (viewNode != null)
                    {
                        WorkbookTreeList treeList = viewNode.TreeList;
                        if (treeList != null)
                        {
                            treeList.DeleteNode(viewNode);
                        }
                        mSummaryViewNodes.Remove(entity);
                    }
                }

                ITakeoffEntity parentEntity = entity.Parent;
                // When a component is removed and its parent can no longer expand, the parent's
                // expand flag is dropped, so the parent is rebuilt collapsed later.
                if (entity is ITakeoffComponent && parentEntity != null && !CanExpand(parentEntity))
                {
                    RemoveFromExpandList(parentEntity);
                    continue;
                }
                RemoveFromExpandList(entity);
            }
        }

        /// <summary>
        /// Check whether an entity can be visible in Summary Sheet or Summary View or not.
        /// </summary>
        /// <param name="entity">Takeoff entity to check.</param>
        /// <returns>Boolean value indicates whether the given entity can be visible or not.</returns>
        public override Boolean IsVisible(ITakeoffEntity entity)
        {
            // Takeoff objects are never shown in the summary trees, and components follow their
            // own Visible flag.
            if (entity is ITakeoffObject)
            {
                return false;
            }
            if (entity is ITakeoffComponent)
            {
                return entity.Visible;
            }
            ITakeoffItem item;
            if (entity is ITakeoffItem)
            {
                item = entity as ITakeoffItem;
                // An item is shown only when it is not empty by assignment and at least one child
                // passes the base visibility rule, so an item with no children is always hidden.
                if (item != null && item.EmptyByAssignment)
                {
                    return false;
                }
                foreach (ITakeoffEntity child in entity.Children)
                {
                    if (base.IsVisible(child))
                    {
                        return true;
                    }
                }
                return false;
            }
            return base.IsVisible(entity);
        }

        /// <summary>
        /// Transform a Takeoff Entity to a TreeListNode.
        /// </summary>
        /// <param name="treeList">The WorkbookTreeList where the node will appear.</param>
        /// <param name="parentNode">The WorkbookTreeListNode of the parent.</param>
        /// <param name="entity">ITakeoffEntity object that need to transform. </param>
        /// <param name="type">Specify which tree list to appear.</param>
        /// <returns>If the entity can not find its parent node then return null.</returns>
        private WorkbookTreeListNode ToNode(WorkbookTreeList treeList,
            WorkbookTreeListNode parentNode, ITakeoffEntity entity, TreeListType type, Boolean modifyOnly)
        {
            if (entity == null || entity.Parent == null)
            {
                return null;
            }
            // Children of a collapsed parent are not built. The parent is only marked as having
            // children, so the expand button appears and ExpandNode builds them on demand.
            if (parentNode != null && !parentNode.Expanded)
            {
                parentNode.HasChildren = true;
                return null;
            }
            WorkbookTreeListNode node = CreateNode(treeList, parentNode, entity, type, modifyOnly);
            if (node == null)
            {
                return null;
            }
            ITakeoffItem item = entity as ITakeoffItem;
            WorkbookTreeListNode childNode = null;
            if (item != null)
            {
                ITakeoffEntityProcessor processor = CommonInterfacesProvider.Instance.TakeoffInstance.ActiveProject.EntityProcessor;
                if (processor != null)
                {
                    // Does the newEntity have any components? this will only happen if a previous item
                    //  was changed to an assembly item
                    IEnumerable<ITakeoffComponent> components = processor.GetCompnents(item);
                    // Refreshes the WBS of existing component rows in the summary sheet only,
                    // whatever tree list is being built.
                    foreach (ITakeoffComponent component in components)
                    {
                        if (mSummarySheetNodes.TryGetValue(component, out childNode))
                        {
                            childNode.SetCellData((int)SummaryViewColumn.WBSName, component.WBS);
                        }                        
                    }
                }
            }

            // Only nodes flagged as expanded build their subtree, so an assembly item lists its
            // assembly components first, then its regular children.
            if (IsExpanded(entity, type))
            {
                node.HasChildren = true;
                node.Expanded = true;
                item = entity as ITakeoffItem;
                if (item != null && item.IsAssembly)
                {
                    foreach (ITakeoffComponent component in item.Assembly.Components)
                    {
                        ToNode(treeList, node, component, type, modifyOnly);
                    }
                }
                foreach (ITakeoffEntity child in entity.Children)
                {
                    ToNode(treeList, node, child, type, modifyOnly);
                }
            }
            else 
            {
                // A collapsed node shows an expand button only when CanExpand finds something to
                // show under it.
                node.HasChildren = CanExpand(entity);
                node.Expanded = false;
            }
            return node;
        }

        /// <summary>
        /// Check whether given entity can expand.
        /// </summary>
        /// <param name="entity">Entity that user want to check.</param>
        /// <returns>A boolean value indicates whether the given entity can expand.</returns>
        private Boolean CanExpand(ITakeoffEntity entity)
        {
            if (HasVisibleChild(entity))
            {
                // A visible child makes only groups and items expandable. An entity with no
                // visible child can still expand when it is an assembly, whose components are
                // built from the assembly.
                if (entity is ITakeoffGroup || entity is ITakeoffItem)
                {
                    return true;
                }
            }
            else if (entity.IsAssembly)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check whether the given entity's node is expanded.
        /// </summary>
        /// <param name="entity">The entity that come from.</param>
        /// <param name="type">Specify which tree list will be checked.</param>
        /// <returns>A boolean value indicates whether the node of the given entity was expanded.</returns>
        private Boolean IsExpanded(ITakeoffEntity entity, TreeListType type)
        {
            Boolean expanded = false;
            if (type == TreeListType.SummarySheet)
            {
                // An entity with no entry counts as collapsed, because TryGetValue leaves the out
                // value false on a miss.
                mSummarySheetNodesExpand.TryGetValue(entity, out expanded);
            }
            else if (type == TreeListType.SummaryView)
            {
                mSummaryViewNodesExpand.TryGetValue(entity, out expanded);
            }
            return expanded;
        }

        /// <summary>
        /// Update the given entity in Summary Sheet.
        /// </summary>
        /// <param name="parentNode">The parent node of the given entity.</param>
        /// <param name="entity">Entity that need to update in Summary Sheet</param>
        /// <param name="modifyOnly">If is true, will not add node when node is not in the workbook.</param>
        private void UpdateSummarySheet(WorkbookTreeListNode parentNode, ITakeoffEntity entity, Boolean modifyOnly)
        {
            // Takeoff objects are never shown, so no sheet row is added or updated for them.
            if (entity is ITakeoffObject)
            {
                return;
            }
            WorkbookTreeList summaryTreeList = CommonInterfacesProvider.Instance.Workbook.SummaryTreeList;
            if (summaryTreeList != null)
            {
                summaryTreeList.BeginUpdateAndSort();
                ToNode(summaryTreeList, parentNode, entity, TreeListType.SummarySheet, modifyOnly);
                summaryTreeList.EndUpdateAndSort(true);
            }
        }

        /// <summary>
        /// Update the given entity in a summary view.
        /// </summary>
        /// <param name="treeList">The summary view where the entity will be updated in.</param>
        /// <param name="parentNode">The parent node of the given entity.</param>
        /// <param name="entity">Entity that need to update in Summary Sheet</param>
        /// <param name="modifyOnly">If is true, will not add node when node is not in the workbook.</param>
        private void UpdateSummaryView(WorkbookTreeList treeList,
            WorkbookTreeListNode parentNode, ITakeoffEntity entity, Boolean modifyOnly)
        {
            if (treeList != null)
            {
                treeList.BeginUpdateAndSort();
                ToNode(treeList, parentNode, entity, TreeListType.SummaryView, modifyOnly);
                treeList.EndUpdateAndSort(true);
            }
        }

        /// <summary>
        /// Create a Summary View for the given group.
        /// </summary>
        /// <param name="group">Takeoff group that will be created Summary View for.</param>
        /// <param name="modifyOnly">If is true, will not add node when node is not in the workbook.</param>
        /// <returns>The WorkbookTreeList that was add to the workbook.</returns>
        private WorkbookTreeList CreateSummaryView(ITakeoffGroup group, Boolean modifyOnly)
        {
            if (group == null)
            {
                return null;
            }
            Boolean visible = IsVisible(group);
            WorkbookTreeList list = null;
            // A group without a view gets one only when visible. A group that already has one
            // loses it when it turns invisible, or keeps it and is renamed to the current name.
            if (!mSummaryViewTreeLists.TryGetValue(group, out list))
            {
                if (!visible)
                {
                    return null;
                }
                list = CommonInterfacesProvider.Instance.Workbook.AddSummaryView(group.Name);
                list.Tag = group;
            }
            else
            {
                if (!visible)
                {
                    DeleteTreeList(group);
                    return null;
                }
                CommonInterfacesProvider.Instance.Workbook.RenameView(list, group.Name);
            }

            if (list != null)
            {
                list.BeginUpdateAndSort();
                foreach (ITakeoffEntity entity in group.Children)
                {
                    ToNode(list, null, entity, TreeListType.SummaryView, modifyOnly);
                }
                list.EndUpdateAndSort(true);
                // The view is recorded only after its rows are built; an invisible group never
                // gets an entry.
                mSummaryViewTreeLists[group] = list;
            }
            return list;
        }

        /// <summary>
        /// Delet the tree list.
        /// </summary>
        /// <param name="group">Group that we need to delete.</param>
        private Boolean DeleteTreeList(ITakeoffGroup group)
        {
            if (group == null)
            {
                return false;
            }
            WorkbookTreeList list = null;
            if (mSummaryViewTreeLists.TryGetValue(group, out list))
            {
                CommonInterfacesProvider.Instance.Workbook.RemoveSummaryView(list);
                IList<ITakeoffEntity> removedEntities = new List<ITakeoffEntity>();
                // Entries can not be removed from the dictionary while it is enumerated,
                // so collect them first.
                foreach (KeyValuePair<ITakeoffEntity, WorkbookTreeListNode> pair in mSummaryViewNodes)
                {
                    // Any node whose tree list is the removed view belongs to it, so those entries
                    // are collected to clear the view maps.
                    if (pair.Value.TreeList == list)
                    {
                        removedEntities.Add(pair.Key);
                    }
                }

                foreach (ITakeoffEntity removedEntity in removedEntities)
                {
                    mSummaryViewNodes.Remove(removedEntity);
                    if (mSummaryViewNodesExpand.ContainsKey(removedEntity))
                    {
                        mSummaryViewNodesExpand.Remove(removedEntity);
                    }
                }
                mSummaryViewTreeLists.Remove(group);
                // True tells RemoveTreeNodes that the view nodes are already gone, so it skips
                // deleting the entity's own view node.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remvoe given entity from the expaned entity lists.
        /// </summary>
        private void RemoveFromExpandList(ITakeoffEntity entity)
        {
            if (mSummaryViewNodesExpand.ContainsKey(entity))
            {
                mSummaryViewNodesExpand.Remove(entity);
            }
            if (mSummarySheetNodesExpand.ContainsKey(entity))
            {
                mSummarySheetNodesExpand.Remove(entity);
            }
        }

        #region Create Node
        /// <summary>
        /// Create a TreeListNode for a specified ITakeoffEntity.This new node will be
        /// added to the WorkbookTreeList.The given entity must have a valid parent node,
        /// otherwise the method will return null.
        /// </summary>
        /// <param name="entity">ITakeoffEntity that would transform to TreeListNode.</param>
        /// <param name="type">Specify which treelist node will create.</param>
        /// <param name="modifyOnly">If is true, will not add node when node is not in the workbook.</param>
        /// <returns>A WorkbookTreeListNode object that is transformed in this method.</returns>
        private WorkbookTreeListNode CreateNode(WorkbookTreeList treeList, 
            WorkbookTreeListNode parentNode, ITakeoffEntity entity, TreeListType type, Boolean modifyOnly)
        {
            WorkbookTreeListNode node = null;
            IDictionary<ITakeoffEntity, WorkbookTreeListNode> dict = mSummarySheetNodes;
            // The sheet maps are the default; any type other than SummaryView uses them.
            IDictionary<ITakeoffEntity, Boolean> flagDict = mSummarySheetNodesExpand;

            if (type == TreeListType.SummaryView)
            {
                dict = mSummaryViewNodes;
                flagDict = mSummaryViewNodesExpand;
            }

            Boolean visible = IsVisible(entity);
            if (!dict.TryGetValue(entity, out node))
            {
                //If user want to update a node only ,then we can not create a new node.
                if (!visible || modifyOnly)
                {
                    return null;
                }                
                node = CreateEmptyNode(treeList, parentNode);
                if (node == null)
                {
                    return null;
                }
                node.Tag = entity;
                dict[entity] = node;
                // A new node starts collapsed, so ToNode does not build its children until it is
                // expanded.
                flagDict[entity] = false;
            }
            else if (node.ParentNode != parentNode)
            {
                // An existing node whose parent has changed is moved under the new parent instead
                // of being recreated, so its expand state is kept.
                treeList.MoveNode(node, parentNode);
            }
            
            SetData(node, entity, visible);
            if (!visible)
            {
                // An invisible entity keeps its node and map entry but returns null, so ToNode
                // builds no children under it.
                return null;
            }
            return node;
        }

        /// <summary>
        /// Transform a takeoff entity's properties to WorkbookTreeListNode.
        /// </summary>
        /// <param name="node">Workbook tree list node to tranform to.</param>
        /// <param name="entity">Takeoff entity contains the information hat set to node.</param>
        /// <param name="visible">A boolean value indicates whether the given take off entity 
        /// should be displayed in the work book.</param>
        private void SetData(WorkbookTreeListNode node, ITakeoffEntity entity, Boolean visible)
        { 
            if (node == null || entity == null)
            {
                return;
            }
            // A hidden node keeps its old cell values; they are rewritten only when it turns
            // visible again.
            if (node.Visible != visible)
            {
                node.Visible = visible;
            }
            if (!visible)
            {
                return;
            }

            //Do not change the following deployment sequence.
            //If node name is empty, TreeList control will crash.
            node.Name = ConcatenatedWBS.getConcatenatedWBS(entity);
            node.SetCellData((int)SummaryViewColumn.WBSName, ConcatenatedWBS.getConcatenatedWBS(entity));
            node.SetCellData((int)SummaryViewColumn.Name, entity.Name);
            SetDescriptionCell(ref node, (int)SummaryViewColumn.Description, entity);
            SetQuantityData(node, (int)SummaryViewColumn.QuantityValue, (int)SummaryViewColumn.QuantityUOM, entity, TakeoffQuantityType.One);
            SetQuantityData(node, (int)SummaryViewColumn.ConversionFactor, (int)SummaryViewColumn.ConversionFactorUOM, entity, TakeoffQuantityType.Two);

            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                // Unit cost cells are filled only for items; the cost total cells below are
                // written for every entity, and the flag passed with each marks the cell.
                SetUnitCostData(node, (int)SummaryViewColumn.MaterialCostValue, item, item.MaterialCost);
            }
            Boolean isMaterialCostFlag = mProcessor.IsFlag(entity, CostType.Material);
            node.SetCellData((int)SummaryViewColumn.MaterialCostTotal, entity.MaterialTotalCost, isMaterialCostFlag);
            if (item != null)
            {
                SetUnitCostData(node, (int)SummaryViewColumn.LaborCostValue, item, item.LaborCost);
            }
            Boolean isLaborCost = mProcessor.IsFlag(entity, CostType.Labor);
            node.SetCellData((int)SummaryViewColumn.LaborCostTotal, entity.LaborTotalCost, isLaborCost);
            if (item != null)
            {
                SetUnitCostData(node, (int)SummaryViewColumn.SubcontractorCostValue, item, item.SubcontractorCost);
            }
            Boolean isSubContractCost = mProcessor.IsFlag(entity, CostType.Subcontractor);
            node.SetCellData((int)SummaryViewColumn.SubcontractorCostTotal, entity.SubcontractorTotalCost, isSubContractCost);
            if (item != null)
            {
                SetUnitCostData(node, (int)SummaryViewColumn.EquipmentCostValue, item, item.EquipmentCost);
            }
            Boolean isEquipmentCost = mProcessor.IsFlag(entity, CostType.Equipment);
            node.SetCellData((int)SummaryViewColumn.EquipmentCostTotal, entity.EquipmentTotalCost, isEquipmentCost);
            // Time cells are shown only for non-assembly items that have a time quantity;
            // otherwise they are blanked with the flag off, so values do not remain after an item
            // changes kind.
            if (item != null && !item.IsAssembly && item.Time.QuantityType != TakeoffQuantityType.None)
            {
                node.SetCellData((int)SummaryViewColumn.TimeUnit, item.Time.UnitTime);
                Boolean isTime = mProcessor.IsFlag(entity, TakeoffQuantityType.Time);
                node.SetCellData((int)SummaryViewColumn.TimeValue, item.Time.Value, isTime);
                node.SetCellData((int)SummaryViewColumn.TimeUom, item.Time.UomAbbreviation);
            }
            else
            {
                node.SetCellData((int)SummaryViewColumn.TimeUnit, string.Empty); 
                node.SetCellData((int)SummaryViewColumn.TimeValue, string.Empty, false); 
                node.SetCellData((int)SummaryViewColumn.TimeUom, string.Empty); 
            }
            node.SetCellData((int)SummaryViewColumn.TotalCost, entity.TotalCost);
            node.SetCellData((int)SummaryViewColumn.Remarks, entity.Remarks);
        }

        #endregion
    }

}
