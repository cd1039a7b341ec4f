/*
 * Keeps workbook tree views in step with changes to takeoff entities. Concrete subclasses do the
 * actual view work through the abstract members, and this base class turns higher-level change
 * notices into calls on them. Deletes and moves walk each entity's subtree depth-first, gathering
 * the tree nodes to remove and, for deletes, the ancestors to refresh; nodes are removed before
 * anything is refreshed. It also supplies shared helpers that fill tree-list cells with colors,
 * flags, quantities, dimensions and unit costs, plus a visibility rule, asking the processor given
 * to the constructor for flag state.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Workbook.Utilities;
using Autodesk.Takeoff.Workbook.TreeList;

namespace Autodesk.Takeoff.Workbook.Processor
{
    public abstract class BaseViewUpdateProvider
    {
        /// <summary>
        /// Read only by the cell helpers below, which ask it whether an entity or one of its values
        /// is flagged.
        /// </summary>
        private BaseProcessor mBaseProcessor;

        public abstract void Update(ITakeoffRoot root, bool clear);

        public abstract void UpdateView(ITakeoffEntity entity);

        public abstract void WBSModify(IList<ITakeoffEntity> entities, string newName);

        public abstract void NameModify(IList<ITakeoffEntity> entities, string newName);

        public abstract void RemarksModify(ITakeoffEntity entity, string newValue);

        public abstract void EntityStateModified(ICollection<ITakeoffEntity> entities);

        public abstract void UpdateSelection(IEnumerable<ITakeoffEntity> entities, bool selected);

        public abstract void UpdateSelection(IEnumerable<ITakeoffEntity> entities, bool selected, bool descriptionOnly, WorkbookTreeList currentTreeList);

        public abstract void SaveColumnsInfo();

        public abstract void Clear();

        public abstract void EntityDataModified(ITakeoffEntity entity);

        /// <summary>
        /// Refreshes one entity's view. The base class passes modifyOnly as false after creations
        /// and moves, and as true for ancestors refreshed after a deletion.
        /// </summary>
        public abstract void EntityUpdate(ITakeoffEntity newEntity, bool modifyOnly);

        public abstract void RemoveTreeNodes(IEnumerable<ITakeoffEntity> entities);

        public BaseViewUpdateProvider(BaseProcessor processor)
        {
            mBaseProcessor = processor;
        }

        /// <summary>
        /// Goes through the list overload, so a root entity in the list is replaced by its
        /// children.
        /// </summary>
        public void EntityCreated(IList<ITakeoffEntity> newEntities)
        {
            EntityUpdate(newEntities, false);
        }

        public void AddComponents(IList<ITakeoffComponent> newComponents, ITakeoffItem owner)
        {
            EntityUpdate(owner, false);
        }

        public void ModifyComponent(ITakeoffComponent component)
        {
            EntityDataModified(component);
        }

        /// <summary>
        /// Drops duplicates before deleting, using a linear Contains check per entry; for example,
        /// [A, A, B] becomes [A, B].
        /// </summary>
        public void DeletedComponents(IList<ITakeoffComponent> components)
        {
            IList<ITakeoffEntity> tmpDeleteEntities = new List<ITakeoffEntity>();
            foreach (ITakeoffComponent component in components)
            {
                if(!tmpDeleteEntities.Contains(component))
                {
                    tmpDeleteEntities.Add(component);
                }
            }
            EntityDeleted(tmpDeleteEntities);
        }

        /// <summary>
        /// A move is handled as remove then re-add. The nodes for every moved entity, its
        /// descendants and its assembly components are removed first. Then either the moved
        /// entities themselves are updated, when the new parent is null or the root, or else the
        /// new parent is updated.
        /// </summary>
        public void EntityMoved(IList<ITakeoffEntity> entities, ITakeoffEntity newParent)
        {
            IList<ITakeoffEntity> deleteList = new List<ITakeoffEntity>();
            EntityMoved(entities, ref deleteList);
            RemoveTreeNodes(deleteList);

            if (newParent == null || newParent is ITakeoffRoot)
            {
                EntityUpdate(entities, false);
            }
            else
            {
                EntityUpdate(newParent, false);
            }
        }

        /// <summary>
        /// A null list is ignored. A root entry is not passed to the single-entity overload; its
        /// children are sent back through this method instead, so nested roots are unwrapped level
        /// by level.
        /// </summary>
        public void EntityUpdate(IEnumerable<ITakeoffEntity> entities, bool modifyOnly)
        {
            if (entities == null)
            {
                return;
            }

            foreach (ITakeoffEntity entity in entities)
            {
                if (entity is ITakeoffRoot)
                {
                    EntityUpdate(entity.Children, modifyOnly);
                }
                else
                {
                    EntityUpdate(entity, modifyOnly);
                }
            }
        }
            
        /// <summary>
        /// Collects first, removes nodes, then takes every deleted entity out of the update list.
        /// For example, if group G and its child C are both deleted, G is queued as C's parent but
        /// is also in deleteList. G is filtered out, so no refresh is attempted on a node that was
        /// just removed. The survivors are updated with modifyOnly set to true.
        /// </summary>
        public void EntityDeleted(ICollection<ITakeoffEntity> entities)
        {
            IList<ITakeoffEntity> deleteList = new List<ITakeoffEntity>();
            IList<ITakeoffEntity> updateList = new List<ITakeoffEntity>();
            EntityDeleted(entities, ref deleteList, ref updateList);
            RemoveTreeNodes(deleteList);
            foreach (ITakeoffEntity item in deleteList)
            {
                if (updateList.Contains(item))
                {
                    updateList.Remove(item);
                }
            }
            EntityUpdate(updateList, true);
        }

        /// <summary>
        /// Recurses into children before handling the entity itself, so descendants enter
        /// deletedEntities ahead of their ancestors. Each entity's ancestors are queued for update,
        /// stopping at the first null or root parent.
        /// </summary>
        private void EntityDeleted(IEnumerable<ITakeoffEntity> entities, ref IList<ITakeoffEntity> deletedEntities, ref IList<ITakeoffEntity> updateEntities)
        {
            foreach (ITakeoffEntity entity in entities)
            {
                EntityDeleted(entity.Children, ref deletedEntities, ref updateEntities);
                for (ITakeoffEntity parent = entity.Parent; parent != null && !(parent is ITakeoffRoot); parent = parent.Parent)
                {
                    if (!updateEntities.Contains(parent))
                    {
                        updateEntities.Add(parent);
                    }
                }
                ITakeoffItem item = entity as ITakeoffItem;
                if (item != null)
                {
                    // For an item, the components that the active project's entity processor
                    // reports for it are also removed. Their parents are queued for refresh, since
                    // those parents can sit elsewhere in the tree.
                    ITakeoffInstance instance = CommonInterfacesProvider.Instance.TakeoffInstance;
                    IEnumerable<ITakeoffComponent> components = instance.ActiveProject.EntityProcessor.GetCompnents(item);
                    foreach (ITakeoffComponent component in components)
                    {
                        if (!deletedEntities.Contains(component))
                        {
                            deletedEntities.Add(component);
                        }
                        if (component.Parent != null && !updateEntities.Contains(component.Parent))
                        {
                            updateEntities.Add(component.Parent);
                        }
                    }
                    // Assembly components are removed as well, but unlike the components above
                    // their parents are not queued for update.
                    if (item.IsAssembly)
                    {
                        foreach (ITakeoffComponent assemblyComponent in item.Assembly.Components)
                        {
                            if (!deletedEntities.Contains(assemblyComponent))
                            {
                                deletedEntities.Add(assemblyComponent);
                            }
                        }
                    }
                }
                // The Contains checks keep each entity in the list once, even when it is reached
                // both as a descendant and as a component.
                if (!deletedEntities.Contains(entity))
                {
                    deletedEntities.Add(entity);
                }
            }
        }

        /// <summary>
        /// Follows the same depth-first walk as the deletion collector but only gathers nodes to
        /// remove. It does not queue ancestors and does not ask the entity processor for
        /// components; only assembly components are added.
        /// </summary>
        private void EntityMoved(IEnumerable<ITakeoffEntity> entities, ref IList<ITakeoffEntity> deletedEntities)
        {
            foreach (ITakeoffEntity entity in entities)
            {
                EntityMoved(entity.Children, ref deletedEntities);
                ITakeoffItem item = entity as ITakeoffItem;
                if (item != null && item.IsAssembly)
                {
                    foreach (ITakeoffComponent component in item.Assembly.Components)
                    {
                        if (!deletedEntities.Contains(component))
                        {
                            deletedEntities.Add(component);
                        }
                    }
                }
                if (!deletedEntities.Contains(entity))
                {
                    deletedEntities.Add(entity);
                }
            }
        }

        /// <summary>
        /// No-op by default; subclasses override it to fill nodes on expansion.
        /// </summary>
        public virtual void ExpandNode(WorkbookTreeListNode node, TreeListType type)
        { }

        /// <summary>
        /// Adds a node with no data under parentNode.
        /// </summary>
        protected WorkbookTreeListNode CreateEmptyNode(WorkbookTreeList treeList, WorkbookTreeListNode parentNode)
        {
            return treeList.AddNode(parentNode, null);
        }

        /// <summary>
        /// Items show their own color, and objects show the color of their parent item when that
        /// parent is an item. Anything else gets no image. The flag cell is set in every case,
        /// including when no color is set.
        /// </summary>
        protected void SetDescriptionCell(ref WorkbookTreeListNode node, int columnIndex, ITakeoffEntity entity)
        {
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                node.SetCellImageInfo(columnIndex, item.Color);
            }
            else
            {
                ITakeoffObject obj = entity as ITakeoffObject;
                if (obj != null)
                {
                    ITakeoffItem parentItem = obj.Parent as ITakeoffItem;
                    if (parentItem != null)
                    {
                        node.SetCellImageInfo(columnIndex, parentItem.Color);
                    }
                }
            }
            node.SetCellFlag(columnIndex, mBaseProcessor.IsFlag(entity));
        }

        /// <summary>
        /// True as soon as one direct child passes IsVisible; a null entity or one with no visible
        /// children gives false.
        /// </summary>
        protected bool HasVisibleChild(ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return false;
            }
            foreach (ITakeoffEntity child in entity.Children)
            {
                if (IsVisible(child))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The checks run in order. A null or hidden entity, or a printer element, is never
        /// visible. Groups and items are visible only if some child is visible, checked
        /// recursively, so an empty group or item is hidden. An item that is empty by assignment is
        /// hidden whatever its children are. Components reach their check with Visible already
        /// true, so they are visible. Any other type that passes the first checks is visible.
        /// </summary>
        public virtual bool IsVisible(ITakeoffEntity entity)
        {
            if (entity == null || !entity.Visible)
            {
                return false;
            }
            if (entity.Type == TakeoffEntityType.PrinterElement)
            {
                return false;
            }
            if (entity is ITakeoffGroup)
            {
                foreach (ITakeoffEntity child in entity.Children)
                {
                    if (IsVisible(child))
                    {
                        return true;
                    }
                }
                return false;
            }
            if (entity is ITakeoffComponent)
            {
                return entity.Visible;
            }
            if (entity is ITakeoffItem)
            {
                ITakeoffItem item = entity as ITakeoffItem;
                if (item != null && item.EmptyByAssignment)
                {
                    return false;
                }
                foreach (ITakeoffEntity child in entity.Children)
                {
                    if (IsVisible(child))
                    {
                        return true;
                    }
                }
                return false;
            }
            if (entity is ITakeoffObject)
            {
                ITakeoffObject obj = entity as ITakeoffObject;
                // An object that is off the current section is hidden only while the workbook
                // filter is Sheet. Under any other filter it stays visible.
                if (!IsOnCurrentSection(obj) && CommonInterfacesProvider.Instance.Workbook.Filter == WorkbookFilter.Sheet)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        protected bool IsOnCurrentSection(ITakeoffObject obj)
        {
            if (obj == null)
            {
                return false;
            }
            // The current section comes from the instance editor's CurrentSectionHref; a null
            // object counts as off-section.
            ITakeoffInstance instance = CommonInterfacesProvider.Instance.TakeoffInstance;
            if (!obj.IsOnSection(instance.TakeoffCore.TakeoffInstanceEditor.CurrentSectionHref))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the unit cost only for a non-assembly item that has a cost whose quantity type is
        /// not None. Every other case, including a null item or cost, writes an empty string.
        /// </summary>
        protected void SetUnitCostData(WorkbookTreeListNode node, object columnID, ITakeoffItem item, ICost cost)
        {
            if (item != null && cost != null && !item.IsAssembly &&
                cost.QuantityType != TakeoffQuantityType.None)
            {
                node.SetCellData(columnID, cost.UnitCost);
            }
            else
            {
                node.SetCellData(columnID, string.Empty);
            }
        }

        /// <summary>
        /// A null entity leaves both cells untouched. A type other than One or Two clears
        /// both cells and removes the flag.
        /// </summary>
        protected void SetQuantityData(WorkbookTreeListNode node, object valueColumnID, object unitColumnID, ITakeoffEntity entity, TakeoffQuantityType type)
        {
            if (entity == null)
            {
                return;
            }
            IQuantity quantity = null;
            // Any other type leaves quantity null, which sends control to the clearing branch
            // below.
            if (type == TakeoffQuantityType.One)
            {
                quantity = entity.Quantity1;
            }
            else if (type == TakeoffQuantityType.Two)
            {
                quantity = entity.Quantity2;
            }

            if (quantity != null)
            {
                // The flag is looked up per quantity type, so Quantity1 and Quantity2 can be
                // flagged independently.
                bool flag = mBaseProcessor.IsFlag(entity, type);
                node.SetCellData(valueColumnID, quantity.Value, flag);
                // A quantity with an unknown unit still shows its value but leaves the unit cell
                // blank.
                if (quantity.UOM != UnitOfMeasurement.UOMUnknown)
                {
                    node.SetCellData(unitColumnID, quantity.UomAbbreviation);
                }
                else
                {
                    node.SetCellData(unitColumnID, string.Empty);
                }
            }
            else
            {
                node.SetCellData(valueColumnID, string.Empty, false);
                node.SetCellData(unitColumnID, string.Empty);
            }
        }

        /// <summary>
        /// A null entity, or a value type for which GetValue returns null, blanks both cells and
        /// clears the flag. Unlike SetQuantityData, this writes the unit abbreviation without
        /// checking for an unknown unit.
        /// </summary>
        protected void SetDimensionData(WorkbookTreeListNode node, object valueColumnID, object unitColumnID, ITakeoffEntity entity, TakeoffValueType type)
        {
            if (entity != null)
            {
                IOverridableValue overridableValue = entity.GetValue(type);
                if (overridableValue != null)
                {
                    bool flag = mBaseProcessor.IsFlag(entity, type);
                    node.SetCellData(valueColumnID, overridableValue.Value, flag);
                    node.SetCellData(unitColumnID, overridableValue.UomAbbreviation);
                    return;
                }
            }
            node.SetCellData(valueColumnID, string.Empty, false);
            node.SetCellData(unitColumnID, string.Empty);
        }
    }
}
