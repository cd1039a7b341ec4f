/*
 * Keeps the workbook's detail view tree list in step with one takeoff item: the item stored in the
 * tree list's Tag is shown as a root node with its direct children under it, and every shown
 * entity is mapped to its node in mDetailViewNodes. Change notifications from the base provider
 * either edit cells of already cached nodes or go through TryToUpdateDetailView, which rebuilds
 * only when the changed entity is the shown item or one of its ancestors. CreateDetailView saves
 * the column layout, clears the view when the item changes, reloads per-object properties, adjusts
 * property columns and then creates or refreshes nodes. SetData fills each node's cells, and the
 * selection methods mirror entity selection into the detail view's cell selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Locations;
using Autodesk.Takeoff.Common.Interfaces.MeasurementTools;
using Autodesk.Takeoff.Common.Interfaces.PolyLine;
using Autodesk.Takeoff.Common.Interfaces.Polygon;
using Autodesk.Takeoff.Common.Interfaces.Presentation;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Common.Interfaces.ViewService;
using Autodesk.Takeoff.Common.DatabaseConnector.Model;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.RawUOM;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Workbook.Utilities;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Workbook.Processor
{
    public class DetailViewUpdateProvider: BaseViewUpdateProvider
    {
        DetailViewProcessor mProcessor;
        /// <summary>
        /// Set to the workbook's detail tree list by CreateDetailView and set to null by
        /// HideDetailView; Clear, SaveColumnsInfo, EntityDataModified and UpdateCellSelection all
        /// act on it.
        /// </summary>
        private WorkbookTreeList mCurrentDetailView;
        /// <summary>
        /// Maps each entity shown in the detail view to its node; entries are added only by
        /// CreateNode and dropped by RemoveTreeNodes, ClearDetailView and Clear, and every
        /// incremental cell update starts with a lookup here.
        /// </summary>
        private IDictionary<ITakeoffEntity, WorkbookTreeListNode> mDetailViewNodes = new Dictionary<ITakeoffEntity, WorkbookTreeListNode>();
        private IDictionary<ITakeoffItem, IList<ColumnInfo>> mDetailViewColumnsInfo = new Dictionary<ITakeoffItem, IList<ColumnInfo>>();
        /// <summary>
        /// Property lists per object of the shown item; UpdateObjectProperties replaces the whole
        /// map, and GetProperty, GetObjectProperties and SetData read it.
        /// </summary>
        private IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> mObjectProperties = new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();

        public DetailViewUpdateProvider(DetailViewProcessor processor)
            : base(processor)
        {
            mProcessor = processor;
        }

        /// <summary>
        /// Returns the first property of obj whose name matches exactly; null comes back for a null
        /// or empty name, an object with no entry, a null list or no match.
        /// </summary>
        public InstanceDwfProperty GetProperty(ITakeoffObject obj, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            InstanceDwfProperty prop = null;
            // The scan compares keys with reference ==, not with the dictionary's equality
            // comparer, and stops after the first matching key.
            foreach (KeyValuePair<ITakeoffObject, IList<InstanceDwfProperty>> kvp in mObjectProperties)
            {
                if (kvp.Key == obj)
                {
                    IList<InstanceDwfProperty> properties = kvp.Value;

                    if (properties == null)
                    {
                        break;
                    }

                    foreach (InstanceDwfProperty p in properties)
                    {
                        // String.Equals on two strings is ordinal and case-sensitive, so "Area"
                        // and "area" are different properties.
                        if (String.Equals(p.Name, name))
                        {
                            prop = p;
                            break;
                        }
                    }

                    break;
                }
            }
            return prop;
        }

        /// <summary>
        /// The clear flag is ignored; the root rebuilds the view only when it is the shown item or
        /// one of its ancestors, with modifyOnly false so new children get nodes.
        /// </summary>
        public override void Update(ITakeoffRoot root, bool clear)
        {
            TryToUpdateDetailView(root, false);
        }

        /// <summary>
        /// newName is not used: the WBS text is recomputed from each entity, and the walk also
        /// covers all of its descendants.
        /// </summary>
        public override void WBSModify(IList<ITakeoffEntity> entities, string newName)
        {

           if (entities == null)
                return;

            foreach (ITakeoffEntity entity in entities)
            {
                SetCellDataForWBSColumn(mDetailViewNodes, entity);
            }
        }

        /// <summary>
        /// Depth-first over entity and all its descendants; an entity with no cached node is
        /// skipped but its children are still visited. Node.Name gets the same WBS string as the
        /// cell, matching what SetData writes.
        /// </summary>
        private void SetCellDataForWBSColumn(IDictionary<ITakeoffEntity, WorkbookTreeListNode> detailNodes, ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            WorkbookTreeListNode node = null;
            if (detailNodes.TryGetValue(entity, out node))
            {
                String concatenatedWBS = ConcatenatedWBS.getConcatenatedWBS(entity);
                node.SetCellData(WorkbookTreeListColumnProvider.WBSNameColumnIndex, concatenatedWBS);
                node.Name = concatenatedWBS;

            }
            foreach (ITakeoffEntity child in entity.Children)
            {
                SetCellDataForWBSColumn(detailNodes, child);
            }
        }
       

        /// <summary>
        /// Only the name cell of the listed entities changes; children are not visited and no
        /// rebuild happens.
        /// </summary>
        public override void NameModify(IList<ITakeoffEntity> entities, string newName)
        {
            if (entities == null)
                return;

            foreach (ITakeoffEntity entity in entities)
            {
                WorkbookTreeListNode node = null;
                if (mDetailViewNodes.TryGetValue(entity, out node))
                {
                    node.SetCellData(WorkbookTreeListColumnProvider.NameColumnIndex, newName);
                }
            }
        }

        /// <summary>
        /// entity must not be null, since Dictionary.TryGetValue throws on a null key; entities
        /// without a node are ignored.
        /// </summary>
        public override void RemarksModify(ITakeoffEntity entity, string newValue)
        {
            WorkbookTreeListNode node = null;
            if (mDetailViewNodes.TryGetValue(entity, out node))
            {
                node.SetCellData(WorkbookTreeListColumnProvider.RemarkColumnIndex, newValue);
            }
        }

        /// <summary>
        /// The passed entities are not inspected: whenever the detail view is visible its shown
        /// item is refreshed, and the ancestor walk in TryToUpdateDetailView matches the item
        /// itself on its first step.
        /// </summary>
        public override void EntityStateModified(ICollection<ITakeoffEntity> entities)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null)
                return;

            if (workbook.DetailViewVisible && workbook.DetailViewTreeList != null)
            {
                ITakeoffItem item = workbook.DetailViewTreeList.Tag as ITakeoffItem;
                if (item != null)
                {
                    TryToUpdateDetailView(item, false);
                }
            }
        }


        /// <summary>
        /// When exactly one visible item is selected while the detail view is showing, the view
        /// first switches to that item; cell highlighting then runs with a null tree list, so it is
        /// skipped only when no detail view is current.
        /// </summary>
        public override void UpdateSelection(IEnumerable<ITakeoffEntity> entities, bool selected)
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;

            if (workbook != null && workbook.DetailViewVisible)
            {
                // Copied once to count it; entities is enumerated again by the cell-selection pass
                // below.
                IList<ITakeoffEntity> list = new List<ITakeoffEntity>(entities);
                if (selected && list != null && (list.Count == 1))
                {
                    ITakeoffItem item = list[0] as ITakeoffItem;
                    if (item != null && IsVisible(item))
                    {
                        UpdateView(item);
                    }
                }
            }

            UpdateSelection(entities, selected, false, null);
        }
        public override void UpdateSelection(IEnumerable<ITakeoffEntity> entities,
            bool selected,
            bool descriptionOnly, WorkbookTreeList currentTreeList)
        {
            UpdateCellSelection(entities, selected, descriptionOnly, currentTreeList);
        }
        #region Selection
        /// <summary>
        /// Returns at once when no detail view is current or when currentTreeList is the detail
        /// view itself, so a caller that passes the detail view gets no change.
        /// </summary>
        public void UpdateCellSelection(IEnumerable<ITakeoffEntity> entities,
            bool selected,
            bool descriptionOnly, WorkbookTreeList currentTreeList)
        {
            if (mCurrentDetailView == null ||
                mCurrentDetailView == currentTreeList)
            {
                return;
            }

            // Changes are batched between BeginUpdate and EndUpdate; on a positive selection the
            // old cell selection is cleared first, so the new set replaces it instead of adding to
            // it.
            mCurrentDetailView.CellSelection.BeginUpdate();

            if(selected)
            {
                mCurrentDetailView.CellSelection.Clear();
            }

            foreach (ITakeoffEntity entity in entities)
            {
                WorkbookTreeListNode node = null;
                if (mDetailViewNodes.TryGetValue(entity, out node))
                {
                    WorkbookTreeList treeList = node.TreeList;
                    if (treeList == null)
                    {
                        continue;
                    }


                    if (selected)
                    {
                        // descriptionOnly selects just the description cell of the row; otherwise
                        // the whole row range of the node is selected.
                        if (descriptionOnly)
                        {
                            TreeListCellMultiSelection cells = treeList.CellSelection;
                            cells.Add(treeList.DescriptionColumn, node);
                        }
                        else
                        {
                            treeList.CellSelection.AddRange(node);
                        }
                    }
                    else
                    {
                        // Workaround: we do not check if entity selected
                        // or not, so it might be called on entity that IS NOT selected,
                        // so we could clear selection that spans multiple rows
                        treeList.CellSelection.RemoveRange(node);
                    }
                }
            }
            mCurrentDetailView.CellSelection.EndUpdate(false);
        }
        #endregion

        #region Updating

        /// <summary>
        /// Drops all cached nodes and rows, clears Tag so TryToUpdateDetailView finds nothing to
        /// refresh, and empties the property and column caches; mCurrentDetailView itself is kept.
        /// </summary>
        public override void Clear()
        {
            mDetailViewNodes.Clear();
            if (mCurrentDetailView != null)
            {
                mCurrentDetailView.BeginUpdateAndSort();
                mCurrentDetailView.Clear();
                mCurrentDetailView.EndUpdateAndSort();

                mCurrentDetailView.Tag = null;
            }

            mObjectProperties.Clear();
            mDetailViewColumnsInfo.Clear();
        }


        /// <summary>
        /// Refreshes cells only for an entity that already has a node; on that path CreateNode goes
        /// straight to SetData, so the tree list argument is not used and nothing new is created.
        /// </summary>
        public override void EntityDataModified(ITakeoffEntity entity)
        {
            if (entity == null)
                return;

            WorkbookTreeListNode node = null;
            mDetailViewNodes.TryGetValue(entity, out node);
            if (node != null)
            {
                CreateNode(mCurrentDetailView, node, entity, false);
            }
        }

        /// <summary>
        /// Entities without a parent return here; others are rebuilt only when they are the shown
        /// item or one of its ancestors.
        /// </summary>
        public override void EntityUpdate(ITakeoffEntity newEntity, bool modifyOnly)
        {
            if (newEntity == null) return;
            if (newEntity.Parent == null)
                return;


            TryToUpdateDetailView(newEntity, modifyOnly);

        }

        /// <summary>
        /// For each entity the whole collection is deselected; if the entity is the shown item the
        /// view is hidden and the remaining entities are not processed. Otherwise children are
        /// removed first by recursion, then the entity's own node and cache entry.
        /// </summary>
        public override void RemoveTreeNodes(IEnumerable<ITakeoffEntity> entities)
        {

            if (entities == null)
                return;


            foreach (ITakeoffEntity entity in entities)
            {
                UpdateSelection(entities, false);
                if (mCurrentDetailView != null && entity == mCurrentDetailView.Tag)
                {
                    HideDetailView();
                    return;
                }
                RemoveTreeNodes(entity.Children);
                WorkbookTreeListNode node = null;
                mDetailViewNodes.TryGetValue(entity, out node);
                if (node != null)
                {
                    WorkbookTreeList treeList = node.TreeList;
                    if (treeList != null)
                    {
                        treeList.DeleteNode(node);
                    }
                    mDetailViewNodes.Remove(entity);
                }
            }
        }

        /// <summary>
        /// Components never appear in the detail view; every other entity follows the base
        /// visibility rule.
        /// </summary>
        public override bool IsVisible(ITakeoffEntity entity)
        {
            if (entity is ITakeoffComponent)
                return false;
            return base.IsVisible(entity);
        }

        /// <summary>
        /// Shows the detail view for an item with modifyOnly false, so any missing child nodes are
        /// created.
        /// </summary>
        public override void UpdateView(ITakeoffEntity entity)
        {
            ITakeoffItem item = entity as ITakeoffItem;
            if (item == null || item is ITakeoffComponent)
                return;

            CreateDetailView(item, true, false);
        }

        /// <summary>
        /// Switching from item A to item B clears the view and sets Tag to B, so all nodes are
        /// built fresh. For the same item the nodes are kept and refreshed by SetData, and with
        /// modifyOnly true children without a node are not added.
        /// </summary>
        private void CreateDetailView(ITakeoffItem item, bool show, bool modifyOnly)
        {
            if (item == null || item is ITakeoffComponent)
                return;

            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null)
                return;

            WorkbookTreeList treeList = workbook.DetailViewTreeList;
            // Recorded before the visibility check, so it is set even when the item turns out
            // hidden and HideDetailView then clears it.
            mCurrentDetailView = treeList;


            if (treeList != null)
            {
                if (IsVisible(item))
                {
                    treeList.BeginUpdateAndSort();

                    // Runs before the view is cleared, while Tag still holds the previous item;
                    // SaveColumnsInfo does nothing when Tag is null.
                    SaveColumnsInfo();

                    ITakeoffItem prevItem = treeList.Tag as ITakeoffItem;
                    if (prevItem == null || prevItem != item)
                    {
                        ClearDetailView(treeList);

                        treeList.Tag = item;
                    }

                    if (item != null)
                    {
                        UpdateObjectProperties(item);
                        UpdateDetailViewColumns(treeList, item);
                    }

                    // Column changes are committed in their own update-and-sort bracket before
                    // nodes are created in a second one that ends with EndUpdateAndSort(true).
                    treeList.EndUpdateAndSort();
                    treeList.BeginUpdateAndSort();

                    CreateNode(treeList, item, modifyOnly);

                    treeList.EndUpdateAndSort(true);


                    if (show)
                    {
                        CommonInterfacesProvider.Instance.Workbook.ShowDetailView();
                    }
                }
                else
                {
                    HideDetailView();
                }
                // The cell selection is refreshed whether the view was shown or hidden.
                treeList.CellSelection.Update();
            }
        }

        /// <summary>
        /// Merges the current column layout into the project's WbDetailColumnList: each column
        /// found by IndexOf replaces the saved entry, others are appended, and saved columns absent
        /// from the view stay. Nothing happens without a current view with a Tag, an active project
        /// or project settings.
        /// </summary>
        public override void SaveColumnsInfo()
        {

            if (mCurrentDetailView == null || mCurrentDetailView.Tag == null)
            {
                return;
            }
            ITakeoffProject project = CommonInterfacesProvider.Instance.ActiveProject;
            if (project == null) return;

            ITakeoffProjectSettings projectSettings = project.ProjectSettings;

            if (projectSettings != null)
            {
                IList<ColumnInfo> columns = ColumnInfoManager.GetColumnsInfo(mCurrentDetailView);

                IList<ColumnInfo> savedColumns = projectSettings.WbDetailColumnList;

                foreach (ColumnInfo newColumn in columns)
                {
                    int index = savedColumns.IndexOf(newColumn);
                    if (index >= 0)
                    {
                        savedColumns[index] = newColumn;
                    }
                    else
                    {
                        savedColumns.Add(newColumn);
                    }
                }
               
                projectSettings.WbDetailColumnList = savedColumns;
            }
        }


        /// <summary>
        /// Keeps property columns in line with the union of property names from
        /// GetObjectProperties, creates the columns still missing, then reapplies the saved column
        /// layout from project settings.
        /// </summary>
        private void UpdateDetailViewColumns(WorkbookTreeList treeList, ITakeoffItem item)
        {
            // update property columns
            ICollection<InstanceDwfProperty> objectProperties = GetObjectProperties();

            IList<WorkbookTreeListColumn> treeColumns = treeList.GetColumns();
            IList<WorkbookTreeListColumn> removableColumns = new List<WorkbookTreeListColumn>();

            foreach (WorkbookTreeListColumn treeColumn in treeColumns)
            {
                // Only child columns beyond IndexOfPropertyColumns are checked; such a column
                // stays only when some property has the same name as its parent column.
                if (treeColumn.Parent != null && treeColumn.AbsoluteIndex > WorkbookTreeListColumnBuilder.IndexOfPropertyColumns)
                {
                    bool hasProperty = false;
                    foreach (InstanceDwfProperty dwfProperty in objectProperties)
                    {
                        if (dwfProperty.Name == treeColumn.Parent.Name)
                        {
                            hasProperty = true;
                            break;
                        }
                    }

                    if (!hasProperty)
                    {
                        removableColumns.Add(treeColumn);
                    }
                }
            }

            // remove unnecessary property columns
            foreach (WorkbookTreeListColumn removableColumn in removableColumns)
            {
                treeList.Columns.Remove(removableColumn);
            }

            foreach (InstanceDwfProperty dwfProperty in objectProperties)
            {
                string propertyValueColumnName = ObjectPropertyManager.GetObjectPropertyValueColumnName(dwfProperty.Name);
                WorkbookTreeListColumn column = treeList.Columns.ColumnByName(propertyValueColumnName) as WorkbookTreeListColumn;

                // A property gets new value and unit columns only when no column with its value
                // column name exists yet.
                if (column == null)
                {
                    string propertyUnitColumnName = ObjectPropertyManager.GetObjectPropertyUnitColumnName(dwfProperty.Name);
                    WorkbookTreeListColumnBuilder.CreateObjectPropertyColumn(treeList, dwfProperty.Name, ObjectPropertyManager.GetSpecifiedObjectPropertyFormula(dwfProperty.Name, false), propertyValueColumnName, propertyUnitColumnName);
                }
            }

            if (CommonInterfacesProvider.Instance.ActiveProject != null)
            {
                ITakeoffProjectSettings projectSettings = CommonInterfacesProvider.Instance.ActiveProject.ProjectSettings;

                if (projectSettings != null)
                {
                    ColumnInfoManager.SetDetailViewColumnsInfo(projectSettings.WbDetailColumnList);
                }
            }

        }

        /// <summary>
        /// Adds the item as a root node and only its direct children below it; grandchildren get no
        /// nodes. Returns null when the item is hidden, or when it has no node and modifyOnly is
        /// true.
        /// </summary>
        private WorkbookTreeListNode CreateNode(WorkbookTreeList treeList,
            ITakeoffItem item, bool modifyOnly)
        {
            WorkbookTreeListNode parentNode = CreateNode(treeList, (WorkbookTreeListNode)null, item, modifyOnly);
            if (parentNode == null)
            {
                return null;
            }

            foreach (ITakeoffEntity entity in item.Children)
            {
                CreateNode(treeList, parentNode, entity, modifyOnly);
            }
            // Expanded so the child rows are visible under the item.
            parentNode.Expanded = true;
            return parentNode;
        }

        /// <summary>
        /// Clears mCurrentDetailView, and when the view is showing hides it and removes its rows
        /// and Tag inside an update-and-sort bracket.
        /// </summary>
        private void HideDetailView()
        {
            WorkbookControl workbook = CommonInterfacesProvider.Instance.Workbook;
            if (workbook == null)
                return;

            WorkbookTreeList treeList = workbook.DetailViewTreeList;
            mCurrentDetailView = null;
            if (treeList != null && workbook.DetailViewVisible)
            {
                SaveColumnsInfo();

                CommonInterfacesProvider.Instance.Workbook.HideDetailView();

                treeList.BeginUpdateAndSort();

                ClearDetailView(treeList);

                treeList.EndUpdateAndSort();
            }
        }

        /// <summary>
        /// Unlike Clear, this keeps the object property map; it is replaced by
        /// UpdateObjectProperties on the next rebuild.
        /// </summary>
        private void ClearDetailView(WorkbookTreeList treeList)
        {
            if (treeList != null)
            {
                mDetailViewNodes.Clear();
                treeList.Clear();
                treeList.Tag = null;
            }
        }

        private void TryToUpdateDetailView(ITakeoffEntity entity, bool modifyOnly)
        {

            if (entity is ITakeoffObject)
                return;

            WorkbookTreeList treeList = CommonInterfacesProvider.Instance.Workbook.DetailViewTreeList;
            if (treeList != null)
            {
                ITakeoffItem item = treeList.Tag as ITakeoffItem;
                if (item == null)
                {
                    return;
                }

                for (ITakeoffEntity e = item; e != null; e = e.Parent)
                {
                    if (e == entity)               
                    {
                        CreateDetailView(item, false, modifyOnly);
                        break;
                    }
                } 
            }
        }
        #endregion



        #region Properties
        /// <summary>
        /// Merges all objects' property lists into one set keyed by name; for a duplicate name the
        /// first property met wins. The foreach casts each list value to
        /// List&lt;InstanceDwfProperty&gt;.
        /// </summary>
        private ICollection<InstanceDwfProperty> GetObjectProperties()
        {
            IDictionary<string, InstanceDwfProperty> properties = new Dictionary<string, InstanceDwfProperty>();
            foreach (List<InstanceDwfProperty> propList in mObjectProperties.Values)
            {
                foreach (InstanceDwfProperty p in propList)
                {
                    if (!properties.ContainsKey(p.Name))
                    {
                        properties.Add(p.Name, p);
                    }
                }
            }
            return properties.Values;
        }

        /// <summary>
        /// Replaces the whole map, so properties of objects from a previous item do not remain.
        /// </summary>
        private void UpdateObjectProperties(ITakeoffItem item)
        {
            mObjectProperties = ObjectPropertyManager.GetAllMappedObjectProperties(item);
        }
        #endregion

        /// <summary>
        /// A cached entity is always refreshed, even when now hidden, so SetData can hide its node.
        /// An uncached entity gets a new node only when visible and not modifyOnly; the node's Tag
        /// points back to the entity and the node is cached.
        /// </summary>
        private WorkbookTreeListNode CreateNode(WorkbookTreeList treeList, WorkbookTreeListNode parentNode, ITakeoffEntity entity, bool modifyOnly)
        {
            WorkbookTreeListNode node = null;
            bool visible = IsVisible(entity);
            if (!mDetailViewNodes.TryGetValue(entity, out node))
            {
                // if node is not visible it's not in the cache, so we don't need to create it
                if ((visible == false) || modifyOnly == true)
                {
                    return null;
                }

                node = CreateEmptyNode(treeList, parentNode);
                if (node == null)
                {
                    return null;
                }

                node.Tag = entity;

                mDetailViewNodes[entity] = node;
                
            }
            SetData(node, entity, visible);
            return node;
        }

        /// <summary>
        /// Syncs node visibility first; a hidden node is only redrawn and keeps its old cell
        /// values.
        /// </summary>
        private void SetData(WorkbookTreeListNode node, ITakeoffEntity entity, bool visible)
        {
            if (node == null || entity == null)
            {
                return;
            }

            if (node.Visible != visible)
            {
                node.Visible = visible;
            }

            if (!visible)
            {
                node.Update();
                return;
            }

            ITakeoffObject obj = entity as ITakeoffObject;

            #region Names
            ITakeoffEntity parent = entity.Parent;

            // The node's Name and its WBS cell both hold the concatenated WBS string of the
            // entity.
            node.Name = ConcatenatedWBS.getConcatenatedWBS(entity);

            node.SetCellData(WorkbookTreeListColumnProvider.WBSNameColumnIndex, ConcatenatedWBS.getConcatenatedWBS(entity));
            node.SetCellData(WorkbookTreeListColumnProvider.NameColumnIndex, entity.Name);
            SetDescriptionCell(ref node, WorkbookTreeListColumnProvider.DescriptionColumnIndex, entity);
            // Complexity is filled only for objects; for other entities this cell is not written
            // here.
            if (obj != null)
            {
                node.SetCellData(WorkbookTreeListColumnProvider.ComplexityColumnIndex, obj.Complexity);
            }

            #endregion

            #region Quantity
            // The two quantity pairs take types One and Two, each writing a value cell and its
            // unit cell.
            SetQuantityData(node, WorkbookTreeListColumnProvider.QuantityColumnIndex,
                WorkbookTreeListColumnProvider.QuantityUnitColumnIndex, entity, TakeoffQuantityType.One);

            SetQuantityData(node, WorkbookTreeListColumnProvider.CompleteQuantityColumnIndex,
                WorkbookTreeListColumnProvider.CompleteQuantityUnitColumnIndex, entity, TakeoffQuantityType.Two);
            #endregion

            #region Dimensions

            SetDimensionData(node, WorkbookTreeListColumnProvider.LengthColumnIndex,
                WorkbookTreeListColumnProvider.LengthUnitColumnIndex, entity, TakeoffValueType.Length);

            SetDimensionData(node, WorkbookTreeListColumnProvider.HeightColumnIndex,
                WorkbookTreeListColumnProvider.HeightUnitColumnIndex, entity, TakeoffValueType.Height);

            SetDimensionData(node, WorkbookTreeListColumnProvider.ThicknessColumnIndex,
                WorkbookTreeListColumnProvider.ThicknessUnitColumnIndex, entity, TakeoffValueType.Thickness);
            SetDimensionData(node, WorkbookTreeListColumnProvider.WidthColumnIndex,
                WorkbookTreeListColumnProvider.WidthUnitColumnIndex, entity, TakeoffValueType.Width);

            SetDimensionData(node, WorkbookTreeListColumnProvider.PitchColumnIndex, 
                WorkbookTreeListColumnProvider.PitchUnitColumnIndex, entity, TakeoffValueType.Slope);

            SetDimensionData(node, WorkbookTreeListColumnProvider.AreaColumnIndex,
                WorkbookTreeListColumnProvider.AreaUnitColumnIndex, entity, TakeoffValueType.Area);

            SetDimensionData(node, WorkbookTreeListColumnProvider.CountColumnIndex,
                WorkbookTreeListColumnProvider.CountUnitColumnIndex, entity, TakeoffValueType.Count);

            #endregion

            node.SetCellData(WorkbookTreeListColumnProvider.RemarkColumnIndex, entity.Remarks);
       

            // Property cells are filled only for auto-takeoff objects that have an entry in the
            // property map; a property whose columns do not exist is skipped.
            if (obj != null && obj.IsAutoTakeoff)
            {
                if (!mObjectProperties.ContainsKey(obj)) return;

                foreach (InstanceDwfProperty propVal in mObjectProperties[obj])
                {
                    string propertyValueColumnName = ObjectPropertyManager.GetObjectPropertyValueColumnName(propVal.Name);
                    string propertyUnitColumnName = ObjectPropertyManager.GetObjectPropertyUnitColumnName(propVal.Name);

                    WorkbookTreeListColumn valueColumn = node.TreeList.Columns.ColumnByName(propertyValueColumnName) as WorkbookTreeListColumn;
                    if (valueColumn != null)
                    {
                        // NativeValue is parsed with an en-US culture using '.' for decimals and
                        // ',' for groups, independent of the user's locale: "1,234.5" gives
                        // 1234.5, and text that does not parse leaves 0, as TryParse sets the out
                        // value to 0 on failure.
                        CultureInfo info = CultureInfo.CurrentCulture;
                        info = new CultureInfo("en-US");
                        info.NumberFormat.NumberDecimalSeparator = ".";
                        info.NumberFormat.NumberGroupSeparator = ",";
                        info.NumberFormat.CurrencyDecimalSeparator =  ".";
                        info.NumberFormat.CurrencyGroupSeparator =  ",";
                        Double valToSet = 0.0;

                        Double.TryParse(propVal.NativeValue, NumberStyles.Any, info, out valToSet);
                        node.SetCellData(valueColumn.AbsoluteIndex, valToSet, propVal.IsOverridden);
                    }

                    WorkbookTreeListColumn unitColumn = node.TreeList.Columns.ColumnByName(propertyUnitColumnName) as WorkbookTreeListColumn;
                    if (unitColumn != null)
                    {
                        // The unit cell shows the property's UOM and unit type as text, with no
                        // quantifier.
                        string unitValue = UOMStringConverter.ConvertUOMToString(propVal.UOM, propVal.UnitType, Quantifier.None);
                        node.SetCellData(unitColumn.AbsoluteIndex, unitValue);
                    }
                }
            }
        }
    }
}
