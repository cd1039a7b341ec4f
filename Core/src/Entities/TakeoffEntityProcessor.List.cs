using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Projects;

namespace Autodesk.Takeoff.Core.Entities
{
    /// <summary>
    /// The changes of the takeoff tree that the takeoff list makes: kinds, copies, places, assignments, mappings,
    /// views and the time of the last change.
    /// </summary>
    public partial class TakeoffEntityProcessor
    {
        #region Places and copies

        /// <summary>
        /// Puts the entity with what it holds back under the parent at the index; raises OnEntityCreated, and
        /// OnEntityUpdated for the groups and items above it, whose sums changed.
        /// </summary>
        public void Restore(ITakeoffEntity entity, ITakeoffEntity parent, int index)
        {
            TakeoffEntity restored = (TakeoffEntity)entity;
            TakeoffEntity owner = (TakeoffEntity)(parent ?? mRoot);
            owner.ChildList.Insert(Math.Max(0, Math.Min(index, owner.ChildList.Count)), restored);
            restored.Parent = owner;
            Register(restored);
            mProject.IsDirty = true;
            mEvents.RaiseCreated(new CreateEntityEventArgs(new ITakeoffEntity[] { restored }));
            if (!(owner is ITakeoffRoot))
            {
                Updated(new ITakeoffEntity[] { owner });
            }
        }

        /// <summary>
        /// A copy of the entity with what it holds, not yet in the tree, under the given parent. Items are made of
        /// the kind given (None keeps theirs) and objects of their new item's kind; the copies are numbered anew
        /// unless keepIDs is set.
        /// </summary>
        public ITakeoffEntity CopyOf(ITakeoffEntity entity, ITakeoffEntity parent, TakeoffEntityType kind, bool keepIDs)
        {
            TakeoffEntity source = (TakeoffEntity)entity;
            int id = keepIDs ? source.DatabaseID : mNextID++;
            TakeoffItem item = source as TakeoffItem;
            TakeoffObject obj = source as TakeoffObject;
            TakeoffEntity copy;
            if (obj != null)
            {
                copy = TakeoffKinds.NewObject(this, id, source.Name, (TakeoffItem)parent, obj.SectionHref);
            }
            else if (item != null)
            {
                copy = TakeoffKinds.NewItem(kind == TakeoffEntityType.None ? item.Kind : kind, this, id, source.Name, string.Empty, string.Empty, item.Color);
            }
            else
            {
                copy = new TakeoffGroup(this, id, source.Name);
            }
            copy.CopyStateFrom(source);
            copy.Parent = parent;
            if (item != null)
            {
                foreach (TakeoffComponent component in item.ComponentList)
                {
                    TakeoffComponent copied = new TakeoffComponent(this, keepIDs ? component.DatabaseID : mNextID++, component.Name, (TakeoffItem)copy);
                    copied.CopyStateFrom(component);
                    copied.Parent = copy;
                    ((TakeoffItem)copy).ComponentList.Add(copied);
                }
            }
            foreach (TakeoffEntity child in source.ChildList)
            {
                copy.ChildList.Add((TakeoffEntity)CopyOf(child, copy, TakeoffEntityType.None, keepIDs));
            }
            return copy;
        }

        /// <summary>
        /// Puts each replacement in the place of the entity at the same index (its objects in the place of the
        /// entity's objects): raises OnEntityDeleted for the entities and OnEntityCreated for the replacements.
        /// </summary>
        public void Replace(IList<ITakeoffEntity> entities, IList<ITakeoffEntity> replacements)
        {
            List<ITakeoffEntity> deleted = new List<ITakeoffEntity>();
            List<ITakeoffEntity> created = new List<ITakeoffEntity>();
            for (int i = 0; i < entities.Count; i++)
            {
                TakeoffEntity old = (TakeoffEntity)entities[i];
                TakeoffEntity replacement = (TakeoffEntity)replacements[i];
                TakeoffEntity parent = (TakeoffEntity)old.Parent;
                parent.ChildList[parent.ChildList.IndexOf(old)] = replacement;
                replacement.Parent = parent;
                Register(replacement);
                for (int j = 0; j < old.ChildList.Count; j++)
                {
                    TakeoffItem source;
                    if (mAssignedFrom.TryGetValue(old.ChildList[j], out source))
                    {
                        mAssignedFrom.Remove(old.ChildList[j]);
                        mAssignedFrom[replacement.ChildList[j]] = source;
                    }
                }
                foreach (ITakeoffEntity key in new List<ITakeoffEntity>(mAssignedFrom.Keys))
                {
                    if (mAssignedFrom[key] == old)
                    {
                        mAssignedFrom[key] = (TakeoffItem)replacement;
                    }
                }
                deleted.Add(old);
                deleted.AddRange(old.ChildList);
                created.Add(replacement);
                created.AddRange(replacement.ChildList);
            }
            mProject.IsDirty = true;
            mEvents.RaiseDeleted(new DeleteTakeoffEntityEventArgs(deleted));
            mEvents.RaiseCreated(new CreateEntityEventArgs(created));
            Touch(replacements);
        }

        private void Register(TakeoffEntity entity)
        {
            mEntities[entity.DatabaseID] = entity;
            TakeoffItem item = entity as TakeoffItem;
            if (item != null)
            {
                foreach (TakeoffComponent component in item.ComponentList)
                {
                    mEntities[component.DatabaseID] = component;
                }
            }
            foreach (TakeoffEntity child in entity.ChildList)
            {
                Register(child);
            }
        }

        #endregion

        #region Assignments

        /// <summary>The items whose objects are now under the given item by assignment.</summary>
        internal IList<ITakeoffItem> GetAssignedItems(TakeoffItem item)
        {
            List<ITakeoffItem> items = new List<ITakeoffItem>();
            foreach (KeyValuePair<ITakeoffEntity, TakeoffItem> pair in mAssignedFrom)
            {
                if (pair.Key.Parent == item && !items.Contains(pair.Value))
                {
                    items.Add(pair.Value);
                }
            }
            return items;
        }

        /// <summary>The item the object was assigned from; none when it is under its own item.</summary>
        internal IList<ITakeoffItem> GetAssignmentHistory(TakeoffObject obj)
        {
            TakeoffItem source;
            return mAssignedFrom.TryGetValue(obj, out source) ? new ITakeoffItem[] { source } : new ITakeoffItem[0];
        }

        /// <summary>
        /// Makes the objects assigned to the items their own: they are no longer taken back by Unassign, and the
        /// items left empty by the assignment are deleted. Raises EntitiesAssimilated and OnEntityDeleted.
        /// </summary>
        public void Assimilate(IList<ITakeoffItem> items)
        {
            List<ITakeoffEntity> emptied = new List<ITakeoffEntity>();
            foreach (ITakeoffItem item in items)
            {
                foreach (ITakeoffItem source in GetAssignedItems((TakeoffItem)item))
                {
                    if (source.EmptyByAssignment && source.Count == 0 && !emptied.Contains(source))
                    {
                        emptied.Add(source);
                    }
                }
                foreach (ITakeoffEntity obj in item.Children)
                {
                    mAssignedFrom.Remove(obj);
                }
            }
            mProject.IsDirty = true;
            mEvents.RaiseAssimilated(new EntityAssimilatedEventArgs(new List<ITakeoffEntity>(items)));
            Delete(emptied);
        }

        #endregion

        #region Mappings, views and times

        /// <summary>
        /// Reads each dimension of the objects from the drawing property named: the dimension takes the
        /// property's number. Raises MappingChanged, then OnEntityUpdated.
        /// </summary>
        public void Map(Dictionary<ITakeoffObject, IList<MapInfo>> mapInfos)
        {
            foreach (KeyValuePair<ITakeoffObject, IList<MapInfo>> pair in mapInfos)
            {
                TakeoffObject obj = (TakeoffObject)pair.Key;
                foreach (MapInfo info in pair.Value)
                {
                    string name = info.MappingPropertyName ?? string.Empty;
                    TakeoffValueType type = (TakeoffValueType)Enum.Parse(typeof(TakeoffValueType), info.DimensionName);
                    switch (type)
                    {
                        case TakeoffValueType.Area: obj.MapArea = name; break;
                        case TakeoffValueType.Length: obj.MapLength = name; break;
                        case TakeoffValueType.Volume: obj.MapVolume = name; break;
                        case TakeoffValueType.Height: obj.MapHeight = name; break;
                        case TakeoffValueType.Thickness: obj.MapThickness = name; break;
                    }
                    InstanceDwfProperty property = obj.AllProperties.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                    obj.Dimension(type).Measured = property != null ? NativeNumber.Parse(property.NativeValue) : 0;
                }
            }
            mProject.IsDirty = true;
            mEvents.RaiseMappingChanged(new MappingChangedEventArgs(mapInfos));
            Updated(new List<ITakeoffEntity>(mapInfos.Keys));
        }

        /// <summary>Asks the takeoff list to show the entities; raises OnLocateObject.</summary>
        public void LocateObjects(IList<ITakeoffEntity> entities)
        {
            mEvents.RaiseLocateObject(new LocateObjectEventArgs(entities));
        }

        /// <summary>The sheet the object lies on, by address with its title, and the address of the active sheet.</summary>
        public void GetViews(ITakeoffObject obj, out Dictionary<string, string> views, out string currentView)
        {
            views = new Dictionary<string, string>();
            foreach (ISection section in mProject.DocumentManager.Sections)
            {
                if (obj.IsOnSection(section.Href))
                {
                    views[section.Href] = section.Title;
                }
            }
            currentView = mProject.DocumentManager.ActivatedSection != null ? mProject.DocumentManager.ActivatedSection.Href : string.Empty;
        }

        /// <summary>Activates the sheet with the address in the viewer.</summary>
        public void PickView(ITakeoffEntity entity, string view)
        {
            ISection section = mProject.DocumentManager.FindSection(view);
            if (section != null)
            {
                mProject.DocumentManager.Activate(section);
            }
        }

        /// <summary>Gives the entities the present time as the time of their last change; raises LastModifiedTimeChanged.</summary>
        private void Touch(IEnumerable<ITakeoffEntity> entities)
        {
            LastModifiedTime now = new LastModifiedTime(DateTime.Now);
            List<ITakeoffEntity> touched = new List<ITakeoffEntity>();
            foreach (TakeoffEntity entity in entities)
            {
                entity.LastModifiedTime = now;
                touched.Add(entity);
            }
            mEvents.RaiseLastModifiedTimeChanged(new SetLastModifiedTimeEventArgs(touched));
        }

        #endregion
    }
}
