using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// Copies takeoff entities to the clipboard in the formats that paste reads (the project, the identifiers of the
    /// entities, and that they were copied from the selection that the viewer and the palettes share, which the Edit
    /// menu pastes), and clears it; each change raises EntitiesCopied. The clipboard holds what can be written out
    /// (the project by its identity), so the entities themselves are kept here.
    /// </summary>
    public class MarkupCCPProcessor : IMarkupCCPProcessor
    {
        private readonly TakeoffEventManager mEvents;

        internal MarkupCCPProcessor(TakeoffEventManager events)
        {
            mEvents = events;
        }

        /// <summary>The entities copied last.</summary>
        internal IList<ITakeoffEntity> CopiedEntities { get; private set; }

        /// <summary>Puts the entities of the instance's project on the clipboard; raises EntitiesCopied.</summary>
        public void Copy(ITakeoffInstance instance, IList<ITakeoffEntity> entities)
        {
            DataObject data = new DataObject();
            data.SetData("TAKEOFFINSTANCEIDENTIFIER", instance.ActiveProject);
            data.SetData("ENTITIESCONTAINS", new List<ITakeoffEntity>(entities).ConvertAll(e => e.DatabaseID).ToArray());
            data.SetData("CANVASCOPY", true);
            Clipboard.SetDataObject(data);
            CopiedEntities = new List<ITakeoffEntity>(entities);
            mEvents.RaiseEntitiesCopied(new EntitiesCopiedEventArgs(new List<ITakeoffEntity>(entities)));
        }

        /// <summary>Empties the clipboard; raises EntitiesCopied with no entities.</summary>
        public void ClearClipBoard(ITakeoffInstance instance)
        {
            Clipboard.Clear();
            mEvents.RaiseEntitiesCopied(new EntitiesCopiedEventArgs(new List<ITakeoffEntity>()));
        }
    }

    /// <summary>Reads the drawing properties of objects from the objects themselves.</summary>
    public class TakeoffEntityDbHelper : ITakeoffEntityDbHelper
    {
        /// <summary>The properties of the object whose value is a number, one per name.</summary>
        public IList<InstanceDwfProperty> GetMappableObjectProperties(ITakeoffObject obj)
        {
            List<InstanceDwfProperty> properties = new List<InstanceDwfProperty>();
            TakeoffObject takeoffObject = obj as TakeoffObject;
            if (takeoffObject != null)
            {
                foreach (InstanceDwfProperty property in takeoffObject.AllProperties)
                {
                    double number;
                    if (!properties.Contains(property) && double.TryParse(property.NativeValue, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                    {
                        properties.Add(property);
                    }
                }
            }
            return properties;
        }

        /// <summary>The mappable properties that every automatic takeoff object among the entities has.</summary>
        public IEnumerable<InstanceDwfProperty> GetCommonMappableObjectProperties(IEnumerable<ITakeoffEntity> entities)
        {
            List<InstanceDwfProperty> common = null;
            foreach (ITakeoffEntity entity in entities)
            {
                ITakeoffObject obj = entity as ITakeoffObject;
                if (obj != null && obj.IsAutoTakeoff)
                {
                    IList<InstanceDwfProperty> properties = GetMappableObjectProperties(obj);
                    common = common == null ? new List<InstanceDwfProperty>(properties) : common.FindAll(p => properties.Contains(p));
                }
            }
            return common ?? new List<InstanceDwfProperty>();
        }
    }
}
