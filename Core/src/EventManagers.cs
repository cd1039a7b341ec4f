using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// Raises the events of the takeoff tree; the entity processor calls it where each change happens.
    /// </summary>
    public class TakeoffEventManager : ITakeoffEventManager
    {
        /// <summary>Entities were created.</summary>
        public event EventHandler<CreateEntityEventArgs> OnEntityCreated;
        /// <summary>Entities were deleted.</summary>
        public event EventHandler<DeleteTakeoffEntityEventArgs> OnEntityDeleted;
        /// <summary>Values of entities changed.</summary>
        public event EventHandler<UpdateEntityEventArgs> OnEntityUpdated;
        /// <summary>Entities were moved to another parent.</summary>
        public event EventHandler<MoveEntityEventArgs> OnEntityMoved;
        /// <summary>The work breakdown code of entities changed.</summary>
        public event EventHandler<WBSModifyEventArgs> OnWBSModify;
        /// <summary>The name of entities changed.</summary>
        public event EventHandler<NameModifyEventArgs> OnNameModify;
        /// <summary>The remarks of entities changed.</summary>
        public event EventHandler<RemarksModifyEventArgs> OnRemarksModify;
        /// <summary>Components were added to an item.</summary>
        public event EventHandler<AddComponentEventArgs> OnAddComponent;
        /// <summary>Components were deleted.</summary>
        public event EventHandler<DeleteComponentEventArgs> OnDeleteComponent;
        /// <summary>A component changed.</summary>
        public event EventHandler<ModifyComponentEventArgs> OnModifyComponent;
        /// <summary>Entities were locked or unlocked.</summary>
        public event EventHandler<StatesChangedEntitiesArgs> OnEntitiesLockedChanged;
        /// <summary>Entities were shown or hidden.</summary>
        public event EventHandler<StatesChangedEntitiesArgs> OnEntitiesVisibleChanged;
        /// <summary>The colour of an item changed.</summary>
        public event EventHandler<ColorModifiedEventArgs> ColorChanged;
        /// <summary>Objects were assigned to other items.</summary>
        public event EventHandler<EntityAssignedEventArgs> EntitiesAssigned;
        /// <summary>Objects were taken back from the items they were assigned to.</summary>
        public event EventHandler<EntityUnassignedEventArgs> EntitiesUnassigned;
        /// <summary>The workbook filter changed.</summary>
        public event EventHandler<WorkbookFilterChangedEventArgs> WorkbookFilterChanged;
        /// <summary>The takeoff tree was replaced: a project was loaded.</summary>
        public event EventHandler<DataReplaceEventArgs> OnDataReplace;
        /// <summary>Markups were drawn for objects.</summary>
        public event EventHandler<MarkupViewsEventArgs> EntitiesViewsAdded;
        /// <summary>The legends of sheets were shown or hidden.</summary>
        public event EventHandler<LegendVisibilityChangedEventArgs> LegendVisibilityChanged;

        internal void RaiseCreated(CreateEntityEventArgs e) { Raise(OnEntityCreated, e); }
        internal void RaiseDeleted(DeleteTakeoffEntityEventArgs e) { Raise(OnEntityDeleted, e); }
        internal void RaiseUpdated(UpdateEntityEventArgs e) { Raise(OnEntityUpdated, e); }
        internal void RaiseMoved(MoveEntityEventArgs e) { Raise(OnEntityMoved, e); }
        internal void RaiseWBSModify(WBSModifyEventArgs e) { Raise(OnWBSModify, e); }
        internal void RaiseNameModify(NameModifyEventArgs e) { Raise(OnNameModify, e); }
        internal void RaiseRemarksModify(RemarksModifyEventArgs e) { Raise(OnRemarksModify, e); }
        internal void RaiseAddComponent(AddComponentEventArgs e) { Raise(OnAddComponent, e); }
        internal void RaiseDeleteComponent(DeleteComponentEventArgs e) { Raise(OnDeleteComponent, e); }
        internal void RaiseModifyComponent(ModifyComponentEventArgs e) { Raise(OnModifyComponent, e); }
        internal void RaiseLockedChanged(StatesChangedEntitiesArgs e) { Raise(OnEntitiesLockedChanged, e); }
        internal void RaiseVisibleChanged(StatesChangedEntitiesArgs e) { Raise(OnEntitiesVisibleChanged, e); }
        internal void RaiseColorChanged(ColorModifiedEventArgs e) { Raise(ColorChanged, e); }
        internal void RaiseAssigned(EntityAssignedEventArgs e) { Raise(EntitiesAssigned, e); }
        internal void RaiseUnassigned(EntityUnassignedEventArgs e) { Raise(EntitiesUnassigned, e); }
        internal void RaiseWorkbookFilterChanged(WorkbookFilterChangedEventArgs e) { Raise(WorkbookFilterChanged, e); }
        internal void RaiseDataReplace(DataReplaceEventArgs e) { Raise(OnDataReplace, e); }
        internal void RaiseLegendVisibilityChanged(LegendVisibilityChangedEventArgs e) { Raise(LegendVisibilityChanged, e); }

        /// <summary>Objects are to be shown in the takeoff list.</summary>
        public event EventHandler<LocateObjectEventArgs> OnLocateObject;
        /// <summary>Entities were changed at a new time.</summary>
        public event EventHandler<SetLastModifiedTimeEventArgs> LastModifiedTimeChanged;
        /// <summary>Dimensions of objects were mapped to other drawing properties.</summary>
        public event EventHandler<MappingChangedEventArgs> MappingChanged;
        /// <summary>Assigned objects became the own objects of their items.</summary>
        public event EventHandler<EntityAssimilatedEventArgs> EntitiesAssimilated;
        /// <summary>An entity is to be renamed in place.</summary>
        public event EventHandler<EntityEditingEventArgs> EntityEditing;
        /// <summary>An entity is to be shown with what it holds.</summary>
        public event EventHandler<EntityExpandedEventArgs> EntityExpanded;
        /// <summary>Entities were copied to the clipboard, or the clipboard was cleared.</summary>
        public event EventHandler<EntitiesCopiedEventArgs> EntitiesCopied;

        internal void RaiseLocateObject(LocateObjectEventArgs e) { Raise(OnLocateObject, e); }
        internal void RaiseLastModifiedTimeChanged(SetLastModifiedTimeEventArgs e) { Raise(LastModifiedTimeChanged, e); }
        internal void RaiseMappingChanged(MappingChangedEventArgs e) { Raise(MappingChanged, e); }
        internal void RaiseAssimilated(EntityAssimilatedEventArgs e) { Raise(EntitiesAssimilated, e); }
        internal void RaiseEntityEditing(EntityEditingEventArgs e) { Raise(EntityEditing, e); }
        internal void RaiseEntityExpanded(EntityExpandedEventArgs e) { Raise(EntityExpanded, e); }
        internal void RaiseEntitiesCopied(EntitiesCopiedEventArgs e) { Raise(EntitiesCopied, e); }

        internal void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Raises the events of projects; the instance calls it when it opens, saves and closes a project.
    /// </summary>
    public class ProjectEventManager : IProjectEventManager
    {
        /// <summary>A project was loaded or created.</summary>
        public event EventHandler<ProjectEventArgs> Loaded;
        /// <summary>A project is about to be saved.</summary>
        public event EventHandler<ProjectCancelEventArgs> Saving;
        /// <summary>A project was saved.</summary>
        public event EventHandler<ProjectSavedEventArgs> Saved;
        /// <summary>A project was closed.</summary>
        public event EventHandler<ProjectEventArgs> Closed;
        /// <summary>A project is about to be loaded.</summary>
        public event EventHandler<ProjectCancelEventArgs> Loading;
        /// <summary>The open project got changes not saved.</summary>
        public event EventHandler<ProjectEventArgs> Dirtying;

        internal void RaiseLoaded(ITakeoffProject project, bool failed)
        {
            if (Loaded != null) { Loaded(this, new ProjectEventArgs(project, failed)); }
        }

        internal bool RaiseSaving(ITakeoffProject project)
        {
            ProjectCancelEventArgs e = new ProjectCancelEventArgs(project);
            if (Saving != null) { Saving(this, e); }
            return !e.Cancel;
        }

        internal void RaiseSaved(ITakeoffProject project, bool failed, bool innerSave)
        {
            if (Saved != null) { Saved(this, new ProjectSavedEventArgs(project, failed, innerSave)); }
        }

        internal void RaiseClosed(ITakeoffProject project)
        {
            if (Closed != null) { Closed(this, new ProjectEventArgs(project, false)); }
        }

        internal bool RaiseLoading(ITakeoffProject project)
        {
            ProjectCancelEventArgs e = new ProjectCancelEventArgs(project);
            if (Loading != null) { Loading(this, e); }
            return !e.Cancel;
        }

        internal void RaiseDirtying(ITakeoffProject project)
        {
            if (Dirtying != null) { Dirtying(this, new ProjectEventArgs(project, false)); }
        }
    }

    /// <summary>
    /// Raises the events of documents; the document manager and the comparisons call it where each change
    /// happens. Events are also raised by name through IEventNotifier.
    /// </summary>
    public class DocumentEventManager : IDocumentEventManager, IEventNotifier
    {
        /// <summary>A sheet was activated.</summary>
        public event EventHandler<SectionEventArgs> SectionActivated;
        /// <summary>Properties of document elements changed.</summary>
        public event EventHandler<SectionPropertyChangedEventArgs> PropertiesChanged;
        /// <summary>A sheet is about to be activated.</summary>
        public event EventHandler<SectionCancelEventArgs> SectionActivating;
        /// <summary>The document tree was replaced: a project was loaded.</summary>
        public event EventHandler<SectionsEventArgs> SectionsReplace;
        /// <summary>Elements were added to the document tree.</summary>
        public event EventHandler<SectionsEventArgs> SectionsAdded;
        /// <summary>Elements were deleted from the document tree.</summary>
        public event EventHandler<SectionsEventArgs> SectionsDeleted;
        /// <summary>Elements were moved in the document tree.</summary>
        public event EventHandler<SectionsEventArgs> Reordered;
        /// <summary>The documents are about to be updated.</summary>
        public event EventHandler<DocumentEventArgs> Updating;
        /// <summary>The documents were updated.</summary>
        public event EventHandler<DocumentEventArgs> Updated;
        /// <summary>A folder was made.</summary>
        public event EventHandler<SectionEventArgs> FolderCreated;
        /// <summary>A folder was opened.</summary>
        public event EventHandler<SectionEventArgs> FolderActivated;
        /// <summary>Two sheets were compared.</summary>
        public event EventHandler<ComparisonResultEventArgs> SheetComparisonCreated;
        /// <summary>A comparison was deleted.</summary>
        public event EventHandler<ComparisonResultEventArgs> SheetComparisonDeleted;
        /// <summary>A comparison was renamed, or its differences shown or hidden.</summary>
        public event EventHandler<ComparisonResultEventArgs> SheetComparisonModified;
        /// <summary>A comparison became the one shown.</summary>
        public event EventHandler<ComparisonResultEventArgs> SheetComparisonSelected;
        /// <summary>A comparison was selected in the documents palette.</summary>
        public event EventHandler<ComparisonResultEventArgs> ComparisonResultSelected;

        /// <summary>Raises the event of the given name with the data; an unknown name raises nothing.</summary>
        public void Notify<T>(string eventName, T e) where T : EventArgs
        {
            System.Reflection.FieldInfo field = GetType().GetField(eventName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Delegate handler = field == null ? null : field.GetValue(this) as Delegate;
            if (handler != null)
            {
                handler.DynamicInvoke(this, e);
            }
        }

        internal void RaiseSectionActivated(IDocumentElement section) { Raise(SectionActivated, new SectionEventArgs(section)); }
        internal void RaiseFolderActivated(IDocumentElement folder) { Raise(FolderActivated, new SectionEventArgs(folder)); }
        internal void RaiseFolderCreated(IDocumentElement folder) { Raise(FolderCreated, new SectionEventArgs(folder)); }
        internal void RaisePropertiesChanged(TakeoffDocumentProperties type, IDocumentElement element)
        {
            Raise(PropertiesChanged, new SectionPropertyChangedEventArgs(new PropertyChangedData[] { new PropertyChangedData(type, element) }));
        }
        internal void RaiseSectionsReplace(IList<IDocumentElement> elements) { Raise(SectionsReplace, new SectionsEventArgs(elements)); }
        internal void RaiseSectionsAdded(IList<IDocumentElement> elements) { Raise(SectionsAdded, new SectionsEventArgs(elements)); }
        internal void RaiseSectionsDeleted(IList<IDocumentElement> elements) { Raise(SectionsDeleted, new SectionsEventArgs(elements)); }
        internal void RaiseReordered(IList<IDocumentElement> elements) { Raise(Reordered, new SectionsEventArgs(elements)); }
        internal void RaiseComparison(string eventName, IComparisonResult result) { Notify(eventName, new ComparisonResultEventArgs(result)); }

        internal bool RaiseSectionActivating(IDocumentElement section)
        {
            SectionCancelEventArgs e = new SectionCancelEventArgs(section);
            Raise(SectionActivating, e);
            return !e.Cancel;
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    /// <summary>The events of the program window, raised by the window through this manager.</summary>
    public class CoreEventManager : ICoreEventManager, IEventNotifier
    {
        /// <summary>The main menu was opened.</summary>
        public event EventHandler<EventArgs> MainMenuShown;

        /// <summary>Raises the event of the given name (such as "MainMenuShown") with the data; an unknown name raises nothing.</summary>
        public void Notify<T>(string eventName, T e) where T : EventArgs
        {
            System.Reflection.FieldInfo field = GetType().GetField(eventName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Delegate handler = field != null ? field.GetValue(this) as Delegate : null;
            if (handler != null)
            {
                handler.DynamicInvoke(this, e);
            }
        }

        /// <summary>Tells the listeners that the main menu was opened.</summary>
        public void RaiseMainMenuShown()
        {
            if (MainMenuShown != null) { MainMenuShown(this, EventArgs.Empty); }
        }
    }

    /// <summary>What the user works on: the active sheet.</summary>
    public class TakeoffInstanceEditor : ITakeoffInstanceEditor
    {
        /// <summary>The address of the active sheet; empty when none is active.</summary>
        public string CurrentSectionHref { get; internal set; }
    }

    /// <summary>
    /// The selected entities and the entity with the focus. Selecting raises SelectionChanged: once for the
    /// entities no longer selected (Selected false), once for the new selection (Selected true).
    /// </summary>
    public class TakeoffSelectionSet : ITakeoffSelectionSet
    {
        private readonly List<ITakeoffEntity> mSelected = new List<ITakeoffEntity>();

        /// <summary>The selected entities.</summary>
        public ReadOnlyCollection<ITakeoffEntity> SelectedEntity
        {
            get { return mSelected.AsReadOnly(); }
        }

        /// <summary>The entity with the focus; null when none has it.</summary>
        public ITakeoffEntity FocusedEntity { get; private set; }

        /// <summary>Raised when entities are selected or unselected.</summary>
        public event EventHandler<ObservablesSelectedEventArgs> SelectionChanged;

        /// <summary>Makes the given entities the selection.</summary>
        public void Select(IList<ITakeoffEntity> entities)
        {
            List<ITakeoffEntity> next = new List<ITakeoffEntity>();
            foreach (ITakeoffEntity entity in entities ?? new ITakeoffEntity[0])
            {
                if (entity != null && !next.Contains(entity))
                {
                    next.Add(entity);
                }
            }
            List<object> removed = new List<object>();
            foreach (ITakeoffEntity entity in mSelected)
            {
                if (!next.Contains(entity))
                {
                    entity.Selected = false;
                    removed.Add(entity);
                }
            }
            List<object> added = new List<object>();
            foreach (ITakeoffEntity entity in next)
            {
                if (!mSelected.Contains(entity))
                {
                    added.Add(entity);
                }
                entity.Selected = true;
            }
            mSelected.Clear();
            mSelected.AddRange(next);
            if (FocusedEntity == null || !next.Contains(FocusedEntity))
            {
                FocusedEntity = next.Count > 0 ? next[0] : null;
            }
            if (removed.Count > 0 && SelectionChanged != null)
            {
                SelectionChanged(this, new ObservablesSelectedEventArgs(false, SelectedEntity, removed));
            }
            if (added.Count > 0 && SelectionChanged != null)
            {
                SelectionChanged(this, new ObservablesSelectedEventArgs(true, SelectedEntity, added));
            }
        }

        /// <summary>Everything selected: here the selected entities.</summary>
        public ReadOnlyCollection<object> SelectedObservable
        {
            get { return new ReadOnlyCollection<object>(mSelected.ConvertAll(e => (object)e)); }
        }

        /// <summary>Whether the entity is selected.</summary>
        public bool IsSelected(ITakeoffEntity entity)
        {
            return mSelected.Contains(entity);
        }

        /// <summary>Gives the focus to the entity.</summary>
        public void SetFocus(ITakeoffEntity entity)
        {
            FocusedEntity = entity;
        }

        internal void Forget(ICollection<ITakeoffEntity> entities)
        {
            List<ITakeoffEntity> kept = mSelected.FindAll(e => !entities.Contains(e));
            if (FocusedEntity != null && entities.Contains(FocusedEntity))
            {
                FocusedEntity = null;
            }
            if (kept.Count != mSelected.Count)
            {
                Select(kept);
            }
        }
    }
}
