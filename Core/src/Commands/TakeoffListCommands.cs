using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// The commands of the takeoff list: each works on its context, or on the selection when it has none, and
    /// makes the change of the tree and, where it can be undone, the change back.
    /// </summary>
    internal static class TakeoffListCommands
    {
        private static TakeoffInstance mInstance;

        internal static void Register(TakeoffCommandsManager manager, TakeoffInstance instance)
        {
            mInstance = instance;
            manager.RegisterHandler(CommandIdentifiers.CreateTakeoffGroupCmd, context => Create(false));
            manager.RegisterHandler(CommandIdentifiers.CreateItemCmd, context => Create(true));
            manager.RegisterHandler(CommandIdentifiers.CreateItemFromSelectionCmd, CreateItemFromSelection);
            manager.RegisterHandler(CommandIdentifiers.DeleteCmd, Delete);
            manager.RegisterHandler(CommandIdentifiers.MergeEntityCmd, Merge);
            manager.RegisterHandler(CommandIdentifiers.DuplicateEntityCmd, Duplicate);
            manager.RegisterHandler(CommandIdentifiers.SelectObjectCmd, SelectObjects);
            manager.RegisterHandler(CommandIdentifiers.EntityVisibleChangedCmd, VisibleChanged);
            manager.RegisterHandler(CommandIdentifiers.EntityLockedChangedCmd, LockedChanged);
            manager.RegisterHandler(CommandIdentifiers.DragDopEntityCmd, DragDropEntity);
            manager.RegisterHandler(CommandIdentifiers.DragDropAssignmentCmd, DragDropAssignment);
            manager.RegisterHandler(CommandIdentifiers.AssignmentCmd, Assignment);
            manager.RegisterHandler(CommandIdentifiers.UnassignmentCmd, Unassignment);
            manager.RegisterHandler(CommandIdentifiers.AssimilateCmd, Assimilate);
            manager.RegisterHandler(CommandIdentifiers.RedefineItemCmd, Redefine);
        }

        private static TakeoffEntityProcessor Processor
        {
            get { return mInstance.Project != null ? mInstance.Project.EntityProcessor : null; }
        }

        private static TakeoffSelectionSet Selection
        {
            get { return mInstance.Core.Selection; }
        }

        #region Helpers

        /// <summary>The selected entities that no other selected entity holds, and that are not locked.</summary>
        internal static List<ITakeoffEntity> TopSelected()
        {
            List<ITakeoffEntity> result = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in Selection.SelectedEntity)
            {
                bool held = false;
                for (ITakeoffEntity parent = entity.Parent; parent != null && !held; parent = parent.Parent)
                {
                    held = Selection.IsSelected(parent);
                }
                if (!held && !entity.Locked)
                {
                    result.Add(entity);
                }
            }
            return result;
        }

        /// <summary>The entity with what it holds.</summary>
        internal static List<ITakeoffEntity> WithDescendants(ITakeoffEntity entity, List<ITakeoffEntity> result)
        {
            result.Add(entity);
            foreach (ITakeoffEntity child in entity.Children)
            {
                WithDescendants(child, result);
            }
            return result;
        }

        /// <summary>The name, numbered on when a child of the parent has it already.</summary>
        internal static string UniqueName(ITakeoffEntity parent, string name)
        {
            string unique = name;
            for (int number = 2; parent.Children.Exists(c => string.Equals(c.Name, unique, StringComparison.CurrentCultureIgnoreCase)); number++)
            {
                unique = name + " " + number;
            }
            return unique;
        }

        /// <summary>The least whole number that no child of the parent has as its code.</summary>
        internal static string NextWBS(ITakeoffEntity parent)
        {
            int number = 1;
            while (parent.Children.Exists(c => c.WBS == number.ToString()))
            {
                number++;
            }
            return number.ToString();
        }

        private static bool Exists(this IList<ITakeoffEntity> entities, Predicate<ITakeoffEntity> match)
        {
            return new List<ITakeoffEntity>(entities).Exists(match);
        }

        /// <summary>A command that puts the entities back where they were and takes them away again.</summary>
        private static UndoableCommand Restoring(TakeoffEntityProcessor processor, List<ITakeoffEntity> entities, Action afterRestore)
        {
            List<KeyValuePair<ITakeoffEntity, int>> places = new List<KeyValuePair<ITakeoffEntity, int>>();
            foreach (ITakeoffEntity entity in entities)
            {
                places.Add(new KeyValuePair<ITakeoffEntity, int>(entity.Parent, entity.Parent.Children.IndexOf(entity)));
            }
            return new UndoableCommand(() => processor.Delete(entities), () =>
            {
                for (int i = entities.Count - 1; i >= 0; i--)
                {
                    processor.Restore(entities[i], places[i].Key, places[i].Value);
                }
                if (afterRestore != null)
                {
                    afterRestore();
                }
            });
        }

        #endregion

        #region Creation and deletion

        /// <summary>
        /// A new group or item under the selected group, or beside the selected item or the item of the
        /// selected object, with a free name and code; it is shown, selected and renamed in place.
        /// </summary>
        private static UndoableCommand Create(bool item)
        {
            TakeoffEntityProcessor processor = Processor;
            if (processor == null)
            {
                return null;
            }
            ITakeoffEntity parent = Selection.FocusedEntity;
            while (parent != null && !(parent is ITakeoffGroup))
            {
                parent = parent.Parent;
            }
            parent = parent ?? processor.RootEntity;
            ITakeoffEntity created = null;
            int index = 0;
            return new UndoableCommand(() =>
            {
                if (created == null)
                {
                    string name = UniqueName(parent, item ? "New Item" : "New Group");
                    string wbs = NextWBS(parent);
                    created = item ? (ITakeoffEntity)processor.CreateItem(parent, name) : processor.CreateGroup(parent, name);
                    processor.SetWBS(new ITakeoffEntity[] { created }, wbs);
                }
                else
                {
                    processor.Restore(created, parent, index);
                }
                index = parent.Children.IndexOf(created);
                if (!(parent is ITakeoffRoot))
                {
                    mInstance.Core.Events.RaiseEntityExpanded(new EntityExpandedEventArgs(parent));
                }
                Selection.Select(new ITakeoffEntity[] { created });
                mInstance.Core.Events.RaiseEntityEditing(new EntityEditingEventArgs(created));
            }, () => processor.Delete(new ITakeoffEntity[] { created }));
        }

        /// <summary>A new item of the selected objects' type beside their item, holding the objects.</summary>
        private static UndoableCommand CreateItemFromSelection(object context)
        {
            TakeoffEntityProcessor processor = Processor;
            List<ITakeoffEntity> objects = TopSelected();
            if (processor == null || objects.Count == 0 || objects.Count != Selection.SelectedEntity.Count
                || objects.Exists(o => !(o is ITakeoffObject) || o.GetType() != objects[0].GetType()))
            {
                return null;
            }
            ITakeoffEntity parent = objects[0].Parent.Parent;
            TakeoffEntityType kind = ((TakeoffObject)objects[0]).Kind;
            Dictionary<ITakeoffEntity, ITakeoffEntity> oldItems = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            objects.ForEach(o => oldItems[o] = o.Parent);
            ITakeoffEntity created = null;
            int index = 0;
            return new UndoableCommand(() =>
            {
                if (created == null)
                {
                    string wbs = NextWBS(parent);
                    created = processor.CreateItem(parent, UniqueName(parent, "New Item"), kind, false, false);
                    processor.SetWBS(new ITakeoffEntity[] { created }, wbs);
                    index = parent.Children.IndexOf(created);
                }
                else
                {
                    processor.Restore(created, parent, index);
                }
                processor.Move(objects, created);
            }, () =>
            {
                foreach (ITakeoffEntity obj in objects)
                {
                    processor.Move(new ITakeoffEntity[] { obj }, oldItems[obj]);
                }
                processor.Delete(new ITakeoffEntity[] { created });
            });
        }

        /// <summary>Deletes the selected entities that are not locked, with all they hold.</summary>
        private static UndoableCommand Delete(object context)
        {
            TakeoffEntityProcessor processor = Processor;
            List<ITakeoffEntity> entities = TopSelected();
            return processor == null || entities.Count == 0 ? null : Restoring(processor, entities, null);
        }

        /// <summary>
        /// Moves what the selected groups hold into the first of them, numbered on there as a moved item is, and
        /// deletes the others.
        /// </summary>
        private static UndoableCommand Merge(object context)
        {
            TakeoffEntityProcessor processor = Processor;
            List<ITakeoffEntity> groups = TopSelected();
            if (processor == null || groups.Count < 2 || groups.Exists(g => !(g is ITakeoffGroup) || g.Parent != groups[0].Parent))
            {
                return null;
            }
            ITakeoffEntity target = groups[0];
            List<ITakeoffEntity> others = groups.GetRange(1, groups.Count - 1);
            List<List<ITakeoffEntity>> held = others.ConvertAll(g => new List<ITakeoffEntity>(g.Children));
            UndoableCommand deleting = Restoring(processor, others, () =>
            {
                for (int i = 0; i < others.Count; i++)
                {
                    processor.Move(held[i], others[i]);
                }
            });
            List<Action> renumbering = null;
            return new UndoableCommand(() =>
            {
                renumbering = held.ConvertAll(children => MoveNumbered(processor, children, target));
                deleting.Execute();
            }, () =>
            {
                deleting.Undo();
                renumbering.ForEach(numbersBack => numbersBack());
            });
        }

        /// <summary>Copies the selected entities that are not locked beside them, with all they hold.</summary>
        private static UndoableCommand Duplicate(object context)
        {
            TakeoffEntityProcessor processor = Processor;
            List<ITakeoffEntity> entities = TopSelected();
            if (processor == null || entities.Count == 0)
            {
                return null;
            }
            List<ITakeoffEntity> copies = new List<ITakeoffEntity>();
            List<int> places = new List<int>();
            return new UndoableCommand(() =>
            {
                for (int i = 0; i < entities.Count; i++)
                {
                    ITakeoffEntity parent = entities[i].Parent;
                    if (copies.Count <= i)
                    {
                        copies.Add(CopyInto(processor, entities[i], parent));
                        places.Add(parent.Children.IndexOf(entities[i]) + 1);
                    }
                    processor.Restore(copies[i], parent, places[i]);
                }
            }, () => processor.Delete(copies));
        }

        /// <summary>A copy of the entity for the parent, with all it holds; a group or item is named and numbered on beside the parent's.</summary>
        internal static TakeoffEntity CopyInto(TakeoffEntityProcessor processor, ITakeoffEntity entity, ITakeoffEntity parent)
        {
            TakeoffEntity copy = (TakeoffEntity)processor.CopyOf(entity, parent, TakeoffEntityType.None, false);
            if (!(copy is ITakeoffObject))
            {
                copy.Name = UniqueName(parent, copy.Name);
                copy.WBS = NextWBS(parent);
            }
            return copy;
        }

        #endregion

        #region Selection, visibility and locks

        /// <summary>Selects all objects of the focused item, or of the focused object's item, and shows them.</summary>
        private static UndoableCommand SelectObjects(object context)
        {
            ITakeoffEntity focused = Selection.FocusedEntity;
            ITakeoffItem item = focused as ITakeoffItem ?? (focused != null ? focused.Parent as ITakeoffItem : null);
            if (item == null)
            {
                return null;
            }
            return new UndoableCommand(() =>
            {
                mInstance.Core.Events.RaiseEntityExpanded(new EntityExpandedEventArgs(item));
                Selection.Select(new List<ITakeoffEntity>(item.Children));
            }, null);
        }

        /// <summary>
        /// Shows or hides the entities with all they hold; showing also shows what holds them, so that they can
        /// be seen.
        /// </summary>
        private static UndoableCommand VisibleChanged(object context)
        {
            TakeoffEntityVisibleCmdContext c = context as TakeoffEntityVisibleCmdContext;
            TakeoffEntityProcessor processor = Processor;
            if (c == null || c.Entities == null || processor == null)
            {
                return null;
            }
            Dictionary<ITakeoffEntity, bool> states = new Dictionary<ITakeoffEntity, bool>();
            if (c.Isolate)
            {
                WithDescendants(processor.RootEntity, new List<ITakeoffEntity>()).ForEach(e => states[e] = !c.Visible);
            }
            foreach (ITakeoffEntity entity in c.Entities)
            {
                WithDescendants(entity, new List<ITakeoffEntity>()).ForEach(e => states[e] = c.Visible);
                for (ITakeoffEntity parent = entity.Parent; parent != null && c.Visible; parent = parent.Parent)
                {
                    states[parent] = true;
                }
            }
            return States(states, e => e.Visible, processor.SetVisible);
        }

        /// <summary>Switches the lock of each entity, and gives what it holds the same lock.</summary>
        private static UndoableCommand LockedChanged(object context)
        {
            TakeoffEntityLockedCmdContext c = context as TakeoffEntityLockedCmdContext;
            TakeoffEntityProcessor processor = Processor;
            if (c == null || c.Entities == null || c.Entities.Count == 0 || processor == null)
            {
                return null;
            }
            Dictionary<ITakeoffEntity, bool> states = new Dictionary<ITakeoffEntity, bool>();
            if (c.Isolate)
            {
                WithDescendants(processor.RootEntity, new List<ITakeoffEntity>()).ForEach(e => states[e] = c.Entities[0].Locked);
            }
            foreach (ITakeoffEntity entity in c.Entities)
            {
                bool locked = !entity.Locked;
                WithDescendants(entity, new List<ITakeoffEntity>()).ForEach(e => states[e] = locked);
            }
            return States(states, e => e.Locked, processor.SetLocked);
        }

        /// <summary>A command that gives the entities their new states, and their old ones back.</summary>
        private static UndoableCommand States(Dictionary<ITakeoffEntity, bool> states, Func<ITakeoffEntity, bool> read, Action<IList<ITakeoffEntity>, bool> write)
        {
            List<ITakeoffEntity>[] changed = { new List<ITakeoffEntity>(), new List<ITakeoffEntity>() };
            foreach (KeyValuePair<ITakeoffEntity, bool> state in states)
            {
                if (read(state.Key) != state.Value)
                {
                    changed[state.Value ? 1 : 0].Add(state.Key);
                }
            }
            if (changed[0].Count + changed[1].Count == 0)
            {
                return null;
            }
            Action<bool> apply = back =>
            {
                for (int i = 0; i < 2; i++)
                {
                    if (changed[i].Count > 0)
                    {
                        write(changed[i], (i == 1) != back);
                    }
                }
            };
            return new UndoableCommand(() => apply(false), () => apply(true));
        }

        #endregion

        #region Moves, assignments and types

        /// <summary>
        /// Moves the selected entities that are not locked under the entity they were dropped on (the top level
        /// when none): those it may hold, and undefined objects dropped on an item, which take its type. A moved
        /// group or item is numbered on beside its new siblings, as a new one is.
        /// </summary>
        private static UndoableCommand DragDropEntity(object context)
        {
            DragDropEntityCmdContext c = context as DragDropEntityCmdContext;
            TakeoffEntityProcessor processor = Processor;
            if (c == null || processor == null)
            {
                return null;
            }
            ITakeoffEntity parent = c.NewParent ?? processor.RootEntity;
            List<ITakeoffEntity> entities = TopSelected().FindAll(e => e.Parent != parent
                && (parent.CanAddChild(e) || (e is IUndefinedTakeoffObject && parent is ITakeoffItem)));
            if (entities.Count == 0 || parent.Locked)
            {
                return null;
            }
            Dictionary<ITakeoffEntity, ITakeoffEntity> oldParents = new Dictionary<ITakeoffEntity, ITakeoffEntity>();
            entities.ForEach(e => oldParents[e] = e.Parent);
            List<ITakeoffEntity> retyped = entities.FindAll(e => !parent.CanAddChild(e));
            List<ITakeoffEntity> replacements = retyped.ConvertAll(e => processor.CopyOf(e, parent, TakeoffEntityType.None, true));
            Action numbersBack = null;
            return new UndoableCommand(() =>
            {
                numbersBack = MoveNumbered(processor, entities, parent);
                if (retyped.Count > 0)
                {
                    processor.Replace(retyped, replacements);
                }
            }, () =>
            {
                if (retyped.Count > 0)
                {
                    processor.Replace(replacements, retyped);
                }
                foreach (ITakeoffEntity entity in entities)
                {
                    processor.Move(new ITakeoffEntity[] { entity }, oldParents[entity]);
                }
                numbersBack();
            });
        }

        /// <summary>
        /// Moves the entities under the parent, each group or item numbered on beside its new siblings, as a new
        /// one is; returns what gives them their old numbers back.
        /// </summary>
        private static Action MoveNumbered(TakeoffEntityProcessor processor, List<ITakeoffEntity> entities, ITakeoffEntity parent)
        {
            List<ITakeoffEntity> numbered = entities.FindAll(e => !(e is ITakeoffObject));
            List<string> numbers = numbered.ConvertAll(e => e.WBS);
            processor.Move(entities, parent);
            foreach (TakeoffEntity entity in numbered)
            {
                entity.WBS = string.Empty;
                processor.SetWBS(new ITakeoffEntity[] { entity }, NextWBS(parent));
            }
            return () =>
            {
                for (int i = 0; i < numbered.Count; i++)
                {
                    processor.SetWBS(new ITakeoffEntity[] { numbered[i] }, numbers[i]);
                }
            };
        }

        /// <summary>A command that assigns the objects of the model items to the catalog item, and takes them back.</summary>
        private static UndoableCommand Assigning(IList<ITakeoffItem> modelItems, ITakeoffItem catalogItem)
        {
            TakeoffEntityProcessor processor = Processor;
            if (processor == null || catalogItem == null || modelItems == null)
            {
                return null;
            }
            List<ITakeoffObject> objects = new List<ITakeoffObject>();
            foreach (ITakeoffItem item in modelItems)
            {
                if (item != catalogItem)
                {
                    objects.AddRange(new List<ITakeoffEntity>(item.Children).ConvertAll(o => (ITakeoffObject)o));
                }
            }
            return objects.Count == 0 ? null : new UndoableCommand(() => processor.Assign(objects, catalogItem), () => processor.Unassign(objects));
        }

        /// <summary>Assigns the objects of the dropped model items to the catalog item.</summary>
        private static UndoableCommand DragDropAssignment(object context)
        {
            DragDropAssignmentCmdContext c = context as DragDropAssignmentCmdContext;
            return c == null ? null : Assigning(c.ModelItems, c.CatalogItem);
        }

        /// <summary>Assigns the objects of the selected model items to the catalog item that the user picks.</summary>
        private static UndoableCommand Assignment(object context)
        {
            TakeoffEntityProcessor processor = Processor;
            List<ITakeoffItem> modelItems = TopSelected().ConvertAll(e => e as ITakeoffItem);
            if (processor == null || modelItems.Count == 0 || modelItems.Exists(i => i == null || !i.IsModelTakeoff))
            {
                return null;
            }
            List<ITakeoffItem> catalog = new List<ITakeoffItem>();
            foreach (ITakeoffEntity entity in WithDescendants(processor.RootEntity, new List<ITakeoffEntity>()))
            {
                if (entity is ITakeoffItem && entity.FromTemplate && !modelItems.Contains((ITakeoffItem)entity))
                {
                    catalog.Add((ITakeoffItem)entity);
                }
            }
            return Assigning(modelItems, AssignItemDialog.Choose(catalog));
        }

        /// <summary>Takes the assigned objects of the selected items, and the selected assigned objects, back to their items.</summary>
        private static UndoableCommand Unassignment(object context)
        {
            TakeoffEntityProcessor processor = Processor;
            List<ITakeoffObject> objects = new List<ITakeoffObject>();
            foreach (ITakeoffEntity entity in Selection.SelectedEntity)
            {
                foreach (ITakeoffEntity obj in entity is ITakeoffItem ? new List<ITakeoffEntity>(entity.Children) : new List<ITakeoffEntity> { entity })
                {
                    ITakeoffObject assigned = obj as ITakeoffObject;
                    if (assigned != null && assigned.AssignmentHistory.Count > 0 && !objects.Contains(assigned))
                    {
                        objects.Add(assigned);
                    }
                }
            }
            if (processor == null || objects.Count == 0)
            {
                return null;
            }
            Dictionary<ITakeoffObject, ITakeoffItem> targets = new Dictionary<ITakeoffObject, ITakeoffItem>();
            objects.ForEach(o => targets[o] = (ITakeoffItem)o.Parent);
            return new UndoableCommand(() => processor.Unassign(objects), () =>
            {
                foreach (ITakeoffObject obj in objects)
                {
                    processor.Assign(new ITakeoffObject[] { obj }, targets[obj]);
                }
            });
        }

        /// <summary>Makes the assigned objects of every item of the project their own; this cannot be undone.</summary>
        private static UndoableCommand Assimilate(object context)
        {
            TakeoffEntityProcessor processor = Processor;
            if (processor == null)
            {
                return null;
            }
            List<ITakeoffItem> assigned = new List<ITakeoffItem>();
            foreach (ITakeoffEntity entity in WithDescendants(processor.RootEntity, new List<ITakeoffEntity>()))
            {
                ITakeoffItem item = entity as ITakeoffItem;
                if (item != null && item.Assigned)
                {
                    assigned.Add(item);
                }
            }
            return assigned.Count == 0 ? null : new UndoableCommand(() => processor.Assimilate(assigned), null);
        }

        /// <summary>
        /// Gives the items the new type: each is replaced by an item of the type with the same state, and its
        /// objects by objects of the type; the replacements stay selected.
        /// </summary>
        private static UndoableCommand Redefine(object context)
        {
            RedefineItemContext c = context as RedefineItemContext;
            TakeoffEntityProcessor processor = Processor;
            if (c == null || c.Items == null || processor == null)
            {
                return null;
            }
            List<ITakeoffEntity> items = new List<ITakeoffItem>(c.Items).FindAll(i => !i.Locked && ((TakeoffItem)i).Kind != c.NewType)
                .ConvertAll(i => (ITakeoffEntity)i);
            if (items.Count == 0)
            {
                return null;
            }
            List<ITakeoffEntity> replacements = items.ConvertAll(i => processor.CopyOf(i, i.Parent, c.NewType, true));
            return new UndoableCommand(() =>
            {
                processor.Replace(items, replacements);
                Selection.Select(replacements);
            }, () =>
            {
                processor.Replace(replacements, items);
                Selection.Select(items);
            });
        }

        #endregion
    }
}
