using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>Context of EntityVisibleChangedCmd: entities to show or hide with all they hold.</summary>
    public class TakeoffEntityVisibleCmdContext
    {
        /// <summary>Creates the context; isolate also gives every other entity the opposite state.</summary>
        public TakeoffEntityVisibleCmdContext(IList<ITakeoffEntity> entities, bool visible, bool isolate)
        {
            Entities = entities;
            Visible = visible;
            Isolate = isolate;
        }
        /// <summary>The entities.</summary>
        public IList<ITakeoffEntity> Entities { get; private set; }
        /// <summary>Whether they are shown.</summary>
        public bool Visible { get; private set; }
        /// <summary>Whether every other entity gets the opposite state.</summary>
        public bool Isolate { get; private set; }
    }

    /// <summary>Context of EntityLockedChangedCmd: entities whose lock is switched, with all they hold.</summary>
    public class TakeoffEntityLockedCmdContext
    {
        /// <summary>Creates the context; isolate also gives every other entity the opposite state.</summary>
        public TakeoffEntityLockedCmdContext(IList<ITakeoffEntity> entities, bool isolate)
        {
            Entities = entities;
            Isolate = isolate;
        }
        /// <summary>The entities.</summary>
        public IList<ITakeoffEntity> Entities { get; private set; }
        /// <summary>Whether every other entity gets the opposite state.</summary>
        public bool Isolate { get; private set; }
    }

    /// <summary>Context of DragDropAssignmentCmd: the model items dropped on a catalog item.</summary>
    public class DragDropAssignmentCmdContext
    {
        /// <summary>Creates the context.</summary>
        public DragDropAssignmentCmdContext(IList<ITakeoffItem> modelItems, ITakeoffItem catalogItem)
        {
            ModelItems = modelItems;
            CatalogItem = catalogItem;
        }
        /// <summary>The model items.</summary>
        public IList<ITakeoffItem> ModelItems { get; private set; }
        /// <summary>The catalog item.</summary>
        public ITakeoffItem CatalogItem { get; private set; }
    }

    /// <summary>Context of DragDopEntityCmd: the entity the selection was dropped on; null for the top level.</summary>
    public class DragDropEntityCmdContext
    {
        /// <summary>Creates the context.</summary>
        public DragDropEntityCmdContext(ITakeoffEntity newParent) { NewParent = newParent; }
        /// <summary>The new parent; null for the root.</summary>
        public ITakeoffEntity NewParent { get; private set; }
    }

    /// <summary>Context of RedefineItemCmd: the items and their new type.</summary>
    public class RedefineItemContext
    {
        /// <summary>Creates the context.</summary>
        public RedefineItemContext(ReadOnlyCollection<ITakeoffItem> items, TakeoffEntityType newType)
        {
            Items = items;
            NewType = newType;
        }
        /// <summary>The items.</summary>
        public ReadOnlyCollection<ITakeoffItem> Items { get; private set; }
        /// <summary>The new type: Undefined, LinearItem, AreaItem, VolumeItem or CountItem.</summary>
        public TakeoffEntityType NewType { get; private set; }
    }
}
