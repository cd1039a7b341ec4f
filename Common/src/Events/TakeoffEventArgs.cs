using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>Data of OnEntityCreated.</summary>
    public class CreateEntityEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public CreateEntityEventArgs(IList<ITakeoffEntity> entities) { NewTakeoffEntities = entities; }
        /// <summary>The entities created.</summary>
        public IList<ITakeoffEntity> NewTakeoffEntities { get; private set; }
    }

    /// <summary>Data of OnEntityDeleted.</summary>
    public class DeleteTakeoffEntityEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public DeleteTakeoffEntityEventArgs(IList<ITakeoffEntity> entities) { DeletedEntities = entities; }
        /// <summary>The entities deleted.</summary>
        public IList<ITakeoffEntity> DeletedEntities { get; private set; }
    }

    /// <summary>Data of OnEntityUpdated.</summary>
    public class UpdateEntityEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public UpdateEntityEventArgs(IList<ITakeoffEntity> entities) { UpdatedTakeoffEntities = entities; }
        /// <summary>The entities whose values changed.</summary>
        public IList<ITakeoffEntity> UpdatedTakeoffEntities { get; private set; }
    }

    /// <summary>Data of OnEntityMoved.</summary>
    public class MoveEntityEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public MoveEntityEventArgs(IList<ITakeoffEntity> entities, ITakeoffEntity newParent, IDictionary<ITakeoffEntity, ITakeoffEntity> oldParent)
        {
            MovedEntities = entities;
            NewParent = newParent;
            OldParent = oldParent;
        }
        /// <summary>The entities moved.</summary>
        public IList<ITakeoffEntity> MovedEntities { get; private set; }
        /// <summary>Their new parent.</summary>
        public ITakeoffEntity NewParent { get; private set; }
        /// <summary>The parent each moved entity had before.</summary>
        public IDictionary<ITakeoffEntity, ITakeoffEntity> OldParent { get; private set; }
    }

    /// <summary>Data of OnWBSModify and OnNameModify.</summary>
    public class NameModifyEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public NameModifyEventArgs(IList<ITakeoffEntity> entities, string newName)
        {
            TakeoffEntities = entities;
            NewName = newName;
        }
        /// <summary>The entities renamed.</summary>
        public IList<ITakeoffEntity> TakeoffEntities { get; private set; }
        /// <summary>The new name.</summary>
        public string NewName { get; private set; }
    }

    /// <summary>Data of OnWBSModify.</summary>
    public class WBSModifyEventArgs : NameModifyEventArgs
    {
        /// <summary>Creates the data.</summary>
        public WBSModifyEventArgs(IList<ITakeoffEntity> entities, string newName) : base(entities, newName) { }
    }

    /// <summary>Data of OnRemarksModify.</summary>
    public class RemarksModifyEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public RemarksModifyEventArgs(IList<ITakeoffEntity> entities, string remarks)
        {
            TakeoffEntities = entities;
            Remarks = remarks;
        }
        /// <summary>The entities changed.</summary>
        public IList<ITakeoffEntity> TakeoffEntities { get; private set; }
        /// <summary>The new remarks.</summary>
        public string Remarks { get; private set; }
    }

    /// <summary>Data of OnAddComponent.</summary>
    public class AddComponentEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public AddComponentEventArgs(ITakeoffEntity owner, IList<ITakeoffComponent> components)
        {
            Owner = owner;
            Components = components;
        }
        /// <summary>The item the components were added to.</summary>
        public ITakeoffEntity Owner { get; private set; }
        /// <summary>The components added.</summary>
        public IList<ITakeoffComponent> Components { get; private set; }
    }

    /// <summary>Data of OnDeleteComponent.</summary>
    public class DeleteComponentEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public DeleteComponentEventArgs(IList<ITakeoffComponent> components) { DeletedComponents = components; }
        /// <summary>The components deleted.</summary>
        public IList<ITakeoffComponent> DeletedComponents { get; private set; }
    }

    /// <summary>Data of OnModifyComponent.</summary>
    public class ModifyComponentEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ModifyComponentEventArgs(ITakeoffEntity entity) { TakeoffEntity = entity; }
        /// <summary>The component changed.</summary>
        public ITakeoffEntity TakeoffEntity { get; private set; }
    }

    /// <summary>Data of ColorChanged.</summary>
    public class ColorModifiedEventArgs : ModifyComponentEventArgs
    {
        /// <summary>Creates the data.</summary>
        public ColorModifiedEventArgs(ITakeoffEntity entity) : base(entity) { }
    }

    /// <summary>Data of OnEntitiesLockedChanged and OnEntitiesVisibleChanged: each entity with its new state.</summary>
    public class StatesChangedEntitiesArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public StatesChangedEntitiesArgs(IDictionary<ITakeoffEntity, bool> entities) { Entities = entities; }
        /// <summary>The entities with their new state.</summary>
        public IDictionary<ITakeoffEntity, bool> Entities { get; private set; }
    }

    /// <summary>Data of EntitiesAssigned.</summary>
    public class EntityAssignedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public EntityAssignedEventArgs(IList<ITakeoffEntity> assigned, IList<ITakeoffEntity> targets)
        {
            AssignedEntities = assigned;
            AssignedTargetEntities = targets;
        }
        /// <summary>The entities assigned away.</summary>
        public IList<ITakeoffEntity> AssignedEntities { get; private set; }
        /// <summary>The entities they became.</summary>
        public IList<ITakeoffEntity> AssignedTargetEntities { get; private set; }
    }

    /// <summary>Data of EntitiesUnassigned.</summary>
    public class EntityUnassignedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public EntityUnassignedEventArgs(IList<ITakeoffEntity> entities) { UnassignedEntities = entities; }
        /// <summary>The entities taken back.</summary>
        public IList<ITakeoffEntity> UnassignedEntities { get; private set; }
    }

    /// <summary>Data of WorkbookFilterChanged.</summary>
    public class WorkbookFilterChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public WorkbookFilterChangedEventArgs(bool sheetOnly) { SheetOnly = sheetOnly; }
        /// <summary>Whether the workbook shows the active sheet only.</summary>
        public bool SheetOnly { get; private set; }
    }

    /// <summary>Data of SelectionChanged.</summary>
    public class ObservablesSelectedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ObservablesSelectedEventArgs(bool selected, ReadOnlyCollection<ITakeoffEntity> selectedEntities, IList<object> changedItems)
        {
            Selected = selected;
            SelectedEntities = selectedEntities;
            ChangedItems = changedItems;
        }
        /// <summary>Whether the changed items were selected (else unselected).</summary>
        public bool Selected { get; private set; }
        /// <summary>The selection after the change.</summary>
        public ReadOnlyCollection<ITakeoffEntity> SelectedEntities { get; private set; }
        /// <summary>The items selected or unselected.</summary>
        public IList<object> ChangedItems { get; private set; }
    }
}

namespace Autodesk.Takeoff.Common.Events.Projects
{
    using Autodesk.Takeoff.Common.Interfaces.Projects;

    /// <summary>Data of the project events.</summary>
    public class ProjectEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ProjectEventArgs(ITakeoffProject project, bool failed)
        {
            Project = project;
            Failed = failed;
        }
        /// <summary>The project.</summary>
        public ITakeoffProject Project { get; private set; }
        /// <summary>Whether the action failed.</summary>
        public bool Failed { get; private set; }
    }

    /// <summary>Data of Saving: the saving may be cancelled.</summary>
    public class ProjectCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>Creates the data.</summary>
        public ProjectCancelEventArgs(ITakeoffProject project) { Project = project; }
        /// <summary>The project.</summary>
        public ITakeoffProject Project { get; private set; }
    }

    /// <summary>Data of Saved.</summary>
    public class ProjectSavedEventArgs : ProjectEventArgs
    {
        /// <summary>Creates the data.</summary>
        public ProjectSavedEventArgs(ITakeoffProject project, bool failed, bool innerSave) : base(project, failed)
        {
            InnerSave = innerSave;
        }
        /// <summary>Whether the program saved on its own (a backup), not the user.</summary>
        public bool InnerSave { get; private set; }
    }
}

namespace Autodesk.Takeoff.Common.Events.Documents
{
    using Autodesk.Takeoff.Common.Interfaces.Documents;

    /// <summary>Data of SectionActivated, FolderActivated and FolderCreated.</summary>
    public class SectionEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public SectionEventArgs(IDocumentElement section) { Section = section; }
        /// <summary>The sheet or folder.</summary>
        public IDocumentElement Section { get; private set; }
    }

    /// <summary>A property of a document element that changed.</summary>
    public class PropertyChangedData
    {
        /// <summary>Creates the data.</summary>
        public PropertyChangedData(TakeoffDocumentProperties type, IDocumentElement element)
        {
            Type = type;
            Element = element;
        }
        /// <summary>The property.</summary>
        public TakeoffDocumentProperties Type { get; private set; }
        /// <summary>The element.</summary>
        public IDocumentElement Element { get; private set; }
    }

    /// <summary>Data of PropertiesChanged.</summary>
    public class SectionPropertyChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public SectionPropertyChangedEventArgs(IList<PropertyChangedData> changedData) { ChangedData = changedData; }
        /// <summary>The properties changed.</summary>
        public IList<PropertyChangedData> ChangedData { get; private set; }
    }
}
