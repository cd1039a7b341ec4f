using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Utilities.Color;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Entities
{
    /// <summary>
    /// The takeoff tree of a project. Every change of the tree goes through it: it changes the entities, marks
    /// the project dirty and raises the event of the change on the core's takeoff event manager.
    /// </summary>
    public partial class TakeoffEntityProcessor : ITakeoffEntityProcessor
    {
        private readonly Dictionary<int, TakeoffEntity> mEntities = new Dictionary<int, TakeoffEntity>();
        private readonly TakeoffProject mProject;
        private readonly TakeoffEventManager mEvents;
        private readonly TakeoffRoot mRoot;
        private readonly Dictionary<ITakeoffEntity, TakeoffItem> mAssignedFrom = new Dictionary<ITakeoffEntity, TakeoffItem>();
        private int mNextID = 1;

        internal TakeoffEntityProcessor(TakeoffProject project, TakeoffEventManager events)
        {
            mProject = project;
            mEvents = events;
            mRoot = new TakeoffRoot(this);
            mEntities[0] = mRoot;
        }

        /// <summary>The root of the tree.</summary>
        public ITakeoffRoot RootEntity
        {
            get { return mRoot; }
        }

        internal TakeoffEventManager Events
        {
            get { return mEvents; }
        }

        #region Queries

        /// <summary>The entity with the given number; null if there is none.</summary>
        public ITakeoffEntity GetTakeoffEntity(int databaseID)
        {
            TakeoffEntity entity;
            return mEntities.TryGetValue(databaseID, out entity) ? entity : null;
        }

        /// <summary>The components of the given item.</summary>
        public IEnumerable<ITakeoffComponent> GetCompnents(ITakeoffItem item)
        {
            return item != null ? new List<ITakeoffComponent>(item.Assembly.Components) : new List<ITakeoffComponent>();
        }

        /// <summary>Whether any object has been measured.</summary>
        public bool HasDefinedObject()
        {
            foreach (TakeoffObject obj in mRoot.GetObjects())
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Creation and structure

        /// <summary>Creates a group under the root or another group.</summary>
        public ITakeoffGroup CreateGroup(ITakeoffEntity parent, string name)
        {
            TakeoffGroup group = new TakeoffGroup(this, mNextID++, name);
            Attach(group, parent ?? mRoot);
            return group;
        }

        /// <summary>
        /// Creates an item under a group (or the root) whose quantities are its objects' Length and Area, in the
        /// next colour of the colour wheel.
        /// </summary>
        public ITakeoffItem CreateItem(ITakeoffEntity parent, string name)
        {
            return CreateItem(parent, name, TakeoffEntityType.LinearItem, false, false);
        }

        /// <summary>
        /// Creates an item of the kind (Undefined, LinearItem, AreaItem, VolumeItem or CountItem) as CreateItem does,
        /// except that the first quantity of an area, volume or count item is its objects' Area (then Length),
        /// Volume or Count; fromTemplate makes it a catalog item, modelTakeoff an item taken off from a model.
        /// </summary>
        public ITakeoffItem CreateItem(ITakeoffEntity parent, string name, TakeoffEntityType kind, bool fromTemplate, bool modelTakeoff)
        {
            TakeoffValueType first = kind == TakeoffEntityType.AreaItem ? TakeoffValueType.Area : (kind == TakeoffEntityType.VolumeItem ? TakeoffValueType.Volume
                : (kind == TakeoffEntityType.CountItem ? TakeoffValueType.Count : TakeoffValueType.Length));
            TakeoffValueType second = first == TakeoffValueType.Area ? TakeoffValueType.Length : TakeoffValueType.Area;
            TakeoffItem item = TakeoffKinds.NewItem(kind, this, mNextID++, name, first.ToString(), second.ToString(), ColorWheel.CurrentColor);
            item.FromTemplate = fromTemplate;
            item.IsModelTakeoff = modelTakeoff;
            ColorWheel.MoveToNextColor();
            Attach(item, parent ?? mRoot);
            return item;
        }

        /// <summary>
        /// Creates an object of the item measured on the given sheet; given drawing properties make it an
        /// automatic takeoff.
        /// </summary>
        public ITakeoffObject CreateObject(ITakeoffItem item, string name, string sectionHref, IList<InstanceDwfProperty> properties)
        {
            TakeoffObject obj = TakeoffKinds.NewObject(this, mNextID++, name, (TakeoffItem)item, sectionHref);
            if (properties != null && properties.Count > 0)
            {
                obj.AllProperties.AddRange(properties);
                obj.IsAutoTakeoff = true;
            }
            Attach(obj, item);
            return obj;
        }

        /// <summary>Adds a new component to the item.</summary>
        public ITakeoffComponent AddComponent(ITakeoffItem item)
        {
            TakeoffItem owner = (TakeoffItem)item;
            TakeoffComponent component = new TakeoffComponent(this, mNextID++, owner.Name + " " + (owner.ComponentList.Count + 1), owner);
            InsertComponent(component, owner.ComponentList.Count);
            return component;
        }

        internal void InsertComponent(TakeoffComponent component, int index)
        {
            TakeoffItem owner = (TakeoffItem)component.Owner;
            owner.ComponentList.Insert(Math.Min(index, owner.ComponentList.Count), component);
            mEntities[component.DatabaseID] = component;
            mProject.IsDirty = true;
            mEvents.RaiseAddComponent(new AddComponentEventArgs(owner, new ITakeoffComponent[] { component }));
        }

        /// <summary>Deletes a component from its item; returns where it was.</summary>
        public int RemoveComponent(ITakeoffComponent component)
        {
            TakeoffItem owner = (TakeoffItem)component.Owner;
            int index = owner.ComponentList.IndexOf(component);
            if (index >= 0)
            {
                owner.ComponentList.RemoveAt(index);
                mEntities.Remove(component.DatabaseID);
                mProject.IsDirty = true;
                mEvents.RaiseDeleteComponent(new DeleteComponentEventArgs(new ITakeoffComponent[] { component }));
            }
            return index;
        }

        /// <summary>Deletes the entities with all they hold.</summary>
        public void Delete(IList<ITakeoffEntity> entities)
        {
            List<ITakeoffEntity> deleted = new List<ITakeoffEntity>();
            foreach (TakeoffEntity entity in entities)
            {
                TakeoffEntity parent = entity.Parent as TakeoffEntity;
                if (parent != null && parent.ChildList.Remove(entity))
                {
                    Forget(entity);
                    deleted.Add(entity);
                }
            }
            if (deleted.Count > 0)
            {
                mProject.IsDirty = true;
                mEvents.RaiseDeleted(new DeleteTakeoffEntityEventArgs(deleted));
            }
        }

        /// <summary>Moves the entities under a new parent; the event tells each one's old parent too.</summary>
        public void Move(IList<ITakeoffEntity> entities, ITakeoffEntity newParent)
        {
            TakeoffEntity target = (TakeoffEntity)(newParent ?? mRoot);
            Dictionary<ITakeoffEntity, ITakeoffEntity> oldParent = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            foreach (TakeoffEntity entity in entities)
            {
                oldParent[entity] = entity.Parent;
                ((TakeoffEntity)entity.Parent).ChildList.Remove(entity);
                target.ChildList.Add(entity);
                entity.Parent = target;
            }
            mProject.IsDirty = true;
            mEvents.RaiseMoved(new MoveEntityEventArgs(new List<ITakeoffEntity>(entities), newParent, oldParent));
            Touch(entities);
        }

        /// <summary>
        /// Assigns objects to another item: they move there, and an item left without objects is marked empty
        /// by assignment; raises EntitiesAssigned with the emptied items and the moved objects.
        /// </summary>
        public void Assign(IList<ITakeoffObject> objects, ITakeoffItem target)
        {
            List<ITakeoffEntity> moved = new List<ITakeoffEntity>();
            List<ITakeoffEntity> emptied = new List<ITakeoffEntity>();
            foreach (TakeoffObject obj in objects)
            {
                TakeoffItem source = obj.Parent as TakeoffItem;
                if (source == null || source == target)
                {
                    continue;
                }
                if (!mAssignedFrom.ContainsKey(obj))
                {
                    mAssignedFrom[obj] = source;
                }
                source.ChildList.Remove(obj);
                source.EmptyByAssignment = source.ChildList.Count == 0;
                if (source.EmptyByAssignment)
                {
                    emptied.Add(source);
                }
                ((TakeoffItem)target).ChildList.Add(obj);
                obj.Parent = target;
                moved.Add(obj);
            }
            mProject.IsDirty = true;
            mEvents.RaiseAssigned(new EntityAssignedEventArgs(emptied, moved));
        }

        /// <summary>Takes assigned objects back to the items they came from; raises EntitiesUnassigned with the items they leave and return to.</summary>
        public void Unassign(IList<ITakeoffObject> objects)
        {
            List<ITakeoffEntity> moved = new List<ITakeoffEntity>();
            foreach (TakeoffObject obj in objects)
            {
                TakeoffItem source;
                if (!mAssignedFrom.TryGetValue(obj, out source))
                {
                    continue;
                }
                mAssignedFrom.Remove(obj);
                TakeoffEntity former = (TakeoffEntity)obj.Parent;
                former.ChildList.Remove(obj);
                source.ChildList.Add(obj);
                source.EmptyByAssignment = false;
                obj.Parent = source;
                foreach (TakeoffEntity item in new TakeoffEntity[] { former, source })
                {
                    if (!moved.Contains(item))
                    {
                        moved.Add(item);
                    }
                }
            }
            mProject.IsDirty = true;
            mEvents.RaiseUnassigned(new EntityUnassignedEventArgs(moved));
        }

        /// <summary>A number that no entity of the tree has yet, for an entity made outside the tree.</summary>
        internal int NewID()
        {
            return mNextID++;
        }

        /// <summary>Puts an entity read from the project's file under its parent (a component among its owner's components), with no event.</summary>
        internal void Load(TakeoffEntity entity, TakeoffEntity parent)
        {
            TakeoffComponent component = entity as TakeoffComponent;
            if (component != null)
            {
                ((TakeoffItem)parent).ComponentList.Add(component);
            }
            else
            {
                entity.Parent = parent;
                parent.ChildList.Add(entity);
            }
            mEntities[entity.DatabaseID] = entity;
            mNextID = Math.Max(mNextID, entity.DatabaseID + 1);
        }

        /// <summary>Records, as read from the project's file, the item that an assigned object came from.</summary>
        internal void LoadAssignment(ITakeoffEntity obj, TakeoffItem source)
        {
            mAssignedFrom[obj] = source;
        }

        private void Attach(TakeoffEntity entity, ITakeoffEntity parent)
        {
            TakeoffEntity owner = (TakeoffEntity)parent;
            entity.Parent = owner;
            owner.ChildList.Add(entity);
            mEntities[entity.DatabaseID] = entity;
            mProject.IsDirty = true;
            mEvents.RaiseCreated(new CreateEntityEventArgs(new ITakeoffEntity[] { entity }));
        }

        private void Forget(TakeoffEntity entity)
        {
            mEntities.Remove(entity.DatabaseID);
            mAssignedFrom.Remove(entity);
            TakeoffItem item = entity as TakeoffItem;
            if (item != null)
            {
                foreach (TakeoffComponent component in item.ComponentList)
                {
                    mEntities.Remove(component.DatabaseID);
                }
            }
            foreach (TakeoffEntity child in entity.ChildList)
            {
                Forget(child);
            }
        }

        #endregion

        #region States

        /// <summary>Locks or unlocks the entities.</summary>
        public void SetLocked(IList<ITakeoffEntity> entities, bool locked)
        {
            Dictionary<ITakeoffEntity, bool> states = new Dictionary<ITakeoffEntity, bool>();
            foreach (TakeoffEntity entity in entities)
            {
                entity.Locked = locked;
                states[entity] = locked;
            }
            mProject.IsDirty = true;
            mEvents.RaiseLockedChanged(new StatesChangedEntitiesArgs(states));
        }

        /// <summary>Shows or hides the entities.</summary>
        public void SetVisible(IList<ITakeoffEntity> entities, bool visible)
        {
            Dictionary<ITakeoffEntity, bool> states = new Dictionary<ITakeoffEntity, bool>();
            foreach (TakeoffEntity entity in entities)
            {
                entity.Visible = visible;
                states[entity] = visible;
            }
            mProject.IsDirty = true;
            mEvents.RaiseVisibleChanged(new StatesChangedEntitiesArgs(states));
        }

        /// <summary>Gives the item another colour.</summary>
        public void SetColor(ITakeoffItem item, Color color)
        {
            ((TakeoffItem)item).Color = color;
            mProject.IsDirty = true;
            mEvents.RaiseColorChanged(new ColorModifiedEventArgs(item));
        }

        #endregion

        #region Texts

        /// <summary>Renames the entities.</summary>
        public void SetName(IList<ITakeoffEntity> entities, string name)
        {
            foreach (TakeoffEntity entity in entities)
            {
                entity.Name = name;
            }
            mProject.IsDirty = true;
            mEvents.RaiseNameModify(new NameModifyEventArgs(entities, name));
            Touch(entities);
        }

        /// <summary>Gives the entities a work breakdown code.</summary>
        public void SetWBS(IList<ITakeoffEntity> entities, string wbs)
        {
            foreach (TakeoffEntity entity in entities)
            {
                entity.WBS = wbs;
            }
            mProject.IsDirty = true;
            mEvents.RaiseWBSModify(new WBSModifyEventArgs(entities, wbs));
            Touch(entities);
        }

        /// <summary>Writes remarks on the entities.</summary>
        public void SetRemarks(IList<ITakeoffEntity> entities, string remarks)
        {
            foreach (TakeoffEntity entity in entities)
            {
                entity.Remarks = remarks;
            }
            mProject.IsDirty = true;
            mEvents.RaiseRemarksModify(new RemarksModifyEventArgs(entities, remarks));
            Touch(entities);
        }

        #endregion

        #region Values

        /// <summary>Sets a value measured on the object.</summary>
        public void SetMeasuredValue(ITakeoffObject obj, TakeoffValueType type, double value)
        {
            ((TakeoffObject)obj).Dimension(type).Measured = value;
            Updated(new ITakeoffEntity[] { obj });
        }

        /// <summary>
        /// Tells that values of the entities changed: marks the project dirty and raises OnEntityUpdated for them
        /// and the groups and items above them (whose sums changed), and OnModifyComponent for components.
        /// </summary>
        public void Updated(IEnumerable<ITakeoffEntity> entities)
        {
            List<ITakeoffEntity> updated = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in entities)
            {
                for (ITakeoffEntity current = entity; current != null && !(current is ITakeoffRoot); current = current.Parent)
                {
                    if (!updated.Contains(current))
                    {
                        updated.Add(current);
                    }
                }
            }
            mProject.IsDirty = true;
            foreach (ITakeoffEntity entity in updated)
            {
                if (entity is ITakeoffComponent)
                {
                    mEvents.RaiseModifyComponent(new ModifyComponentEventArgs(entity));
                }
            }
            mEvents.RaiseUpdated(new UpdateEntityEventArgs(updated));
            Touch(entities);
        }

        /// <summary>
        /// Tells that which entities are shown changed (the workbook filter or the active sheet did): raises
        /// OnEntityUpdated for all of them, each before those it holds, and leaves the project as it is.
        /// </summary>
        internal void ShowAnew()
        {
            List<ITakeoffEntity> entities = new List<ITakeoffEntity>();
            foreach (TakeoffEntity entity in mEntities.Values)
            {
                if (!(entity is ITakeoffRoot) && !(entity is ITakeoffComponent))
                {
                    entities.Add(entity);
                }
            }
            entities.Sort((a, b) => Depth(a).CompareTo(Depth(b)));
            mEvents.RaiseUpdated(new UpdateEntityEventArgs(entities));
        }

        private static int Depth(ITakeoffEntity entity)
        {
            int depth = 0;
            for (ITakeoffEntity parent = entity.Parent; parent != null; parent = parent.Parent)
            {
                depth++;
            }
            return depth;
        }

        /// <summary>The default unit of a value or formula name in the project's unit system.</summary>
        internal UnitOfMeasurement DefaultUnit(string name)
        {
            UnitType type = UnitType.Unknown;
            switch (name)
            {
                case "Length":
                case "Width":
                case "Height":
                case "Thickness":
                    type = UnitType.Length;
                    break;
                case "Area":
                    type = UnitType.Area;
                    break;
                case "Volume":
                    type = UnitType.Volume;
                    break;
                case "Count":
                    type = UnitType.Count;
                    break;
            }
            return ProjectUOMManager.GetDefaultUOM(mProject.IsMetric, type);
        }

        #endregion
    }
}
