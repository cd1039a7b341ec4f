/*
 * Subscribes the workbook to takeoff core events and turns each one into a call on the processor's
 * UpdateProvider, which in most handlers is followed by UpdateWorkbookHeader. Every handler
 * reaches the provider through the processor given to the constructor. Several handlers set the
 * shared WorkbookProcessor.Instance.IsUpdating flag around their work.
 * SelectionSet_SelectionChanged returns early while that flag is set, so selection events raised
 * during those updates are not handled again. When event data is null or empty, the guards skip
 * both the provider update and the header refresh.
 */
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Workbook.Utilities;

namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// This class receives external events, and does something about it
    /// </summary>
    public class ExternalEventReceiver
    {
        /// <summary>
        /// Used to access internal workbook functionality
        /// </summary>
        protected BaseProcessor mBaseProcessor;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExternalEventReceiver(BaseProcessor processor)
        {
            // The processor is stored before InitEvents runs, so any handler invoked after
            // subscription finds it set.
            mBaseProcessor = processor;
            InitEvents();
        }

        /// <summary>
        /// Initializes all necessary event handlers
        /// </summary>
        private void InitEvents()
        {
            // With no takeoff core, nothing is subscribed and the receiver does nothing for the
            // rest of its life.
            var takeoffCore = CommonInterfacesProvider.Instance.TakeoffCore;
            if (takeoffCore == null)
                return;
            // selection set changed
            ITakeoffSelectionSet selectionSet = takeoffCore.SelectionSet;
            // Only the selection handler depends on a selection set; the project and takeoff
            // events are still wired without one.
            if (selectionSet != null)
                selectionSet.SelectionChanged += SelectionSet_SelectionChanged;

            // project closed
            takeoffCore.ProjectEventManager.Closed += ProjectEventManager_Closed;

            // all other events
            if (takeoffCore.TakeoffEventManager != null)
            {
                // Each takeoff event is routed to one handler below; creation and unassignment
                // both end in UpdateProvider.EntityCreated.
                takeoffCore.TakeoffEventManager.OnEntityCreated += TakeoffEventManager_OnEntityCreated;
                takeoffCore.TakeoffEventManager.OnEntityDeleted += mTakeoffEventManager_OnEntityDeleted;
                takeoffCore.TakeoffEventManager.OnWBSModify += TakeoffEventManager_OnWBSModify;
                takeoffCore.TakeoffEventManager.OnNameModify += TakeoffEventManager_OnNameModify;
                takeoffCore.TakeoffEventManager.OnAddComponent += TakeoffEventManager_OnAddComponent;
                takeoffCore.TakeoffEventManager.OnRemarksModify += TakeoffEventManager_OnRemarksModify;
                takeoffCore.TakeoffEventManager.OnEntitiesLockedChanged += TakeoffEventManager_OnEntitiesLockedChanged;
                takeoffCore.TakeoffEventManager.OnEntitiesVisibleChanged += TakeoffEventManager_OnEntitiesVisibleChanged;

                takeoffCore.TakeoffEventManager.OnDeleteComponent += TakeoffEventManager_OnDeleteComponent;
                takeoffCore.TakeoffEventManager.OnModifyComponent += TakeoffEventManager_OnModifyComponent;

                takeoffCore.TakeoffEventManager.OnEntityMoved += TakeoffEventManager_OnEntityMoved;

                takeoffCore.TakeoffEventManager.ColorChanged += TakeoffEventManager_ColorChanged;

                takeoffCore.TakeoffEventManager.EntitiesAssigned += mTakeoffEventManager_EntitiesAssigned;
                takeoffCore.TakeoffEventManager.EntitiesUnassigned += mTakeoffEventManager_EntitiesUnassigned;
            }
        }
        /// <summary>
        /// Entity has been moved from one location in the tree to another
        /// </summary>
        protected virtual void TakeoffEventManager_OnEntityMoved(object sender, MoveEntityEventArgs e)
        {
            // Moved entities are placed under their new parent first, so the old parents are
            // refreshed after they have lost them.
            mBaseProcessor.UpdateProvider.EntityMoved(e.MovedEntities, e.NewParent);
            // The old parents lost what moved, so their sums are shown anew.
            mBaseProcessor.UpdateProvider.EntityUpdate(e.OldParent.Values, false);
            // The flag is raised before re-highlighting, so any selection event fired meanwhile is
            // ignored by SelectionSet_SelectionChanged.
            WorkbookProcessor.Instance.IsUpdating = true;
            // TakeoffCore is read without a null check; this handler only runs if InitEvents found
            // a core and subscribed it.
            ITakeoffSelectionSet selectionSet = CommonInterfacesProvider.Instance.TakeoffCore.SelectionSet;
            if (selectionSet != null)
                //subitem selection is preserved. highlight selected rows in the master tree
                mBaseProcessor.UpdateProvider.UpdateSelection(selectionSet.SelectedEntity, true);

            WorkbookProcessor.Instance.IsUpdating = false;

            // The header is refreshed after the flag is cleared.
            mBaseProcessor.UpdateWorkbookHeader();
        }

        protected virtual void TakeoffEventManager_OnModifyComponent(object sender, ModifyComponentEventArgs e)
        {
            // Only components are handled; for any other entity type neither the provider nor the
            // header is updated.
            var component = e.TakeoffEntity as ITakeoffComponent;
            if (component != null)
            {
                mBaseProcessor.UpdateProvider.ModifyComponent(component);
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        protected virtual void TakeoffEventManager_OnDeleteComponent(object sender, DeleteComponentEventArgs e)
        {
            if (e.DeletedComponents != null)
            {
                mBaseProcessor.UpdateProvider.DeletedComponents(e.DeletedComponents);
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        protected virtual void TakeoffEventManager_OnEntitiesVisibleChanged(object sender, StatesChangedEntitiesArgs e)
        {
            // Only the keys are used, and their state values are ignored; an entity listed twice
            // is passed once.
            var list = new FastList<ITakeoffEntity>();
            foreach (var kvp in e.Entities)
            {
                if (!list.Contains(kvp.Key))
                    list.Add(kvp.Key);
            }
            mBaseProcessor.UpdateProvider.EntityStateModified(list.ToIList());
            mBaseProcessor.UpdateWorkbookHeader();
        }

        protected virtual void TakeoffEventManager_OnEntitiesLockedChanged(object sender, StatesChangedEntitiesArgs e)
        {
            // Lock changes refresh entity state the same way visibility changes do.
            var list = new FastList<ITakeoffEntity>();
            foreach (var kvp in e.Entities)
            {
                if (!list.Contains(kvp.Key))
                    list.Add(kvp.Key);
            }
            mBaseProcessor.UpdateProvider.EntityStateModified(list.ToIList());
            mBaseProcessor.UpdateWorkbookHeader();
        }

        protected virtual void TakeoffEventManager_OnRemarksModify(object sender, RemarksModifyEventArgs e)
        {
            if (e.TakeoffEntities != null)
            {
                // Every listed entity gets the same remarks, and the header is refreshed once
                // after the loop rather than per entity.
                foreach (var entity in e.TakeoffEntities)
                {
                    mBaseProcessor.UpdateProvider.RemarksModify(entity, e.Remarks);
                }
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        protected virtual void TakeoffEventManager_OnAddComponent(object sender, AddComponentEventArgs e)
        {
            // Components are added only when the owner is an item; any other owner is skipped
            // without a header refresh.
            ITakeoffItem owner = e.Owner as ITakeoffItem;
            if (owner != null)
            {
                mBaseProcessor.UpdateProvider.AddComponents(e.Components, owner);
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        protected virtual void TakeoffEventManager_OnWBSModify(object sender, WBSModifyEventArgs e)
        {
            // A null or empty list skips both the rename and the header refresh.
            if (e.TakeoffEntities != null && e.TakeoffEntities.Count > 0)
            {
                mBaseProcessor.UpdateProvider.WBSModify(e.TakeoffEntities, e.NewName);
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        protected virtual void TakeoffEventManager_OnNameModify(object sender, NameModifyEventArgs e)
        {
            if (e.TakeoffEntities != null && e.TakeoffEntities.Count > 0)
            {
                mBaseProcessor.UpdateProvider.NameModify(e.TakeoffEntities, e.NewName);
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        protected virtual void TakeoffEventManager_OnEntityCreated(object sender, CreateEntityEventArgs e)
        {
            // Nothing is done for an event that carries no new entities.
            if (e.NewTakeoffEntities != null && e.NewTakeoffEntities.Count > 0)
            {
                mBaseProcessor.UpdateProvider.EntityCreated(e.NewTakeoffEntities);
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        protected virtual void mTakeoffEventManager_OnEntityDeleted(object sender, DeleteTakeoffEntityEventArgs e)
        {
            if (e.DeletedEntities != null)
            {
                // Deletion runs with the flag raised, so selection events fired while rows are
                // removed are ignored.
                WorkbookProcessor.Instance.IsUpdating = true;
                mBaseProcessor.UpdateProvider.EntityDeleted(e.DeletedEntities);
                mBaseProcessor.UpdateWorkbookHeader();
                WorkbookProcessor.Instance.IsUpdating = false;
            }
        }

        private void mTakeoffEventManager_EntitiesUnassigned(object sender, EntityUnassignedEventArgs e)
        {
            if (e.UnassignedEntities != null && e.UnassignedEntities.Count > 0)
            {
                // Unassigned entities return to the workbook, so they are added as if newly
                // created before their ancestors are refreshed.
                mBaseProcessor.UpdateProvider.EntityCreated(e.UnassignedEntities);
                var changedEntities = new System.Collections.Generic.List<ITakeoffEntity>();
                foreach (var takeoffEntity in e.UnassignedEntities)
                {
                    // The walk climbs from each entity's parent and stops before the root. For
                    // entity E under group G under root R, only G is collected. The Contains check
                    // keeps a parent shared by several entities to one entry.
                    for (var parent = takeoffEntity.Parent; parent != null && !(parent is ITakeoffRoot); parent = parent.Parent)
                    {
                        if (!changedEntities.Contains(parent))
                            changedEntities.Add(parent);
                    }
                }
                mBaseProcessor.UpdateProvider.EntityStateModified(changedEntities);
                mBaseProcessor.UpdateWorkbookHeader();
            }
        }

        private void mTakeoffEventManager_EntitiesAssigned(object sender, EntityAssignedEventArgs e)
        {
            if (e.AssignedEntities != null)
            {
                WorkbookProcessor.Instance.IsUpdating = true;
                // Assigned entities leave the workbook, so they are removed as if deleted, while
                // the flag blocks selection feedback.
                mBaseProcessor.UpdateProvider.EntityDeleted(e.AssignedEntities);
                var changedEntities = new FastList<ITakeoffEntity>();
                // Ancestors are taken from the assignment targets, not from the removed entities,
                // and the root is excluded. There is no duplicate check here, so a parent shared
                // by two targets is added twice.
                foreach (var takeoffEntity in e.AssignedTargetEntities)
                {
                    for (var parent = takeoffEntity.Parent; parent != null && !(parent is ITakeoffRoot); parent = parent.Parent)
                    {
                        changedEntities.Add(parent);
                    }
                }
                mBaseProcessor.UpdateProvider.EntityStateModified(changedEntities.ToIList());
                mBaseProcessor.UpdateWorkbookHeader();
                WorkbookProcessor.Instance.IsUpdating = false;
            }
        }

        protected virtual void ProjectEventManager_Closed(object sender, ProjectEventArgs e)
        {
            // Closing the project empties the provider, and the header is then refreshed to match.
            mBaseProcessor.UpdateProvider.Clear();
            mBaseProcessor.UpdateWorkbookHeader();
        }

        protected virtual void SelectionSet_SelectionChanged(object sender, ObservablesSelectedEventArgs e)
        {
            // The guard also stops this handler from re-entering itself, since the flag stays set
            // until its own last line.
            if (WorkbookProcessor.Instance.IsUpdating)
                return;
            WorkbookProcessor.Instance.IsUpdating = true;

            // change all selection
            if (e.Selected)
            {
                // On selection, the set's full SelectedEntities is passed. On deselection, only
                // the changed items that are takeoff entities are passed.
                mBaseProcessor.UpdateProvider.UpdateSelection(e.SelectedEntities, e.Selected);
            }
            else
            {
                var entities = new System.Collections.Generic.List<ITakeoffEntity>();
                foreach (var observable in e.ChangedItems)
                {
                    var entity = observable as ITakeoffEntity;
                    if (entity != null)
                        entities.Add(entity);
                }
                mBaseProcessor.UpdateProvider.UpdateSelection(entities, e.Selected);
            }

            // The workbook control or its tree list may be absent; when present, the nodes are
            // invalidated so highlighting is redrawn.
            var workbookControl = CommonInterfacesProvider.Instance.Workbook;
            if (workbookControl != null && workbookControl.SelectedTreeList != null)
                workbookControl.SelectedTreeList.InvalidateNodes();

            mBaseProcessor.UpdateWorkbookHeader();
            // The flag is cleared only after the header refresh, so nothing between sets off a
            // nested selection update.
            WorkbookProcessor.Instance.IsUpdating = false;
        }

        private void TakeoffEventManager_ColorChanged(object sender, ColorModifiedEventArgs e)
        {
            // A colour change refreshes only the one entity, and the header is not updated.
            mBaseProcessor.UpdateProvider.EntityUpdate(e.TakeoffEntity, true);
        }
    }
}
