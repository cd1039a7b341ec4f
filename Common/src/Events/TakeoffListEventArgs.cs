using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>Data of OnLocateObject.</summary>
    public class LocateObjectEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public LocateObjectEventArgs(IList<ITakeoffEntity> entities) { LocatedEntities = entities; }
        /// <summary>The entities to show.</summary>
        public IList<ITakeoffEntity> LocatedEntities { get; private set; }
    }

    /// <summary>Data of LastModifiedTimeChanged.</summary>
    public class SetLastModifiedTimeEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public SetLastModifiedTimeEventArgs(IList<ITakeoffEntity> entities) { Entities = entities; }
        /// <summary>The entities whose time changed.</summary>
        public IList<ITakeoffEntity> Entities { get; private set; }
    }

    /// <summary>Data of MappingChanged: the new mappings of each object.</summary>
    public class MappingChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public MappingChangedEventArgs(Dictionary<ITakeoffObject, IList<MapInfo>> mapInfos) { MapInfoDictionary = mapInfos; }
        /// <summary>The mappings of each object.</summary>
        public Dictionary<ITakeoffObject, IList<MapInfo>> MapInfoDictionary { get; private set; }
    }

    /// <summary>Data of EntitiesAssimilated.</summary>
    public class EntityAssimilatedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public EntityAssimilatedEventArgs(IList<ITakeoffEntity> entities) { AssimilatedEntities = entities; }
        /// <summary>The items whose assignments became their own objects.</summary>
        public IList<ITakeoffEntity> AssimilatedEntities { get; private set; }
    }

    /// <summary>Data of EntityEditing: an entity is to be renamed in place.</summary>
    public class EntityEditingEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public EntityEditingEventArgs(ITakeoffEntity entity) { EditingEntity = entity; }
        /// <summary>The entity.</summary>
        public ITakeoffEntity EditingEntity { get; private set; }
    }

    /// <summary>Data of EntityExpanded: an entity is to be shown with what it holds.</summary>
    public class EntityExpandedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public EntityExpandedEventArgs(ITakeoffEntity entity) { ExpandedEntity = entity; }
        /// <summary>The entity.</summary>
        public ITakeoffEntity ExpandedEntity { get; private set; }
    }

    /// <summary>Data of EntitiesCopied.</summary>
    public class EntitiesCopiedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public EntitiesCopiedEventArgs(IList<ITakeoffEntity> entities) { CopiedEntities = entities; }
        /// <summary>The entities on the clipboard; empty when it was cleared.</summary>
        public IList<ITakeoffEntity> CopiedEntities { get; private set; }
    }
}
