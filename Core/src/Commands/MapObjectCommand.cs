using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>
    /// Maps dimensions of objects to drawing properties: each dimension is then read from its property. Undo maps
    /// them back to the properties they had.
    /// </summary>
    public class MapObjectCommand : UndoableCommand
    {
        /// <summary>Creates the command for the mappings of each object.</summary>
        public MapObjectCommand(ITakeoffInstance instance, Dictionary<ITakeoffObject, IList<MapInfo>> mapInfos)
            : this((TakeoffEntityProcessor)instance.ActiveProject.EntityProcessor, mapInfos, CurrentMaps(mapInfos))
        {
        }

        private MapObjectCommand(TakeoffEntityProcessor processor, Dictionary<ITakeoffObject, IList<MapInfo>> mapInfos, Dictionary<ITakeoffObject, IList<MapInfo>> oldMaps)
            : base(() => processor.Map(mapInfos), () => processor.Map(oldMaps))
        {
        }

        /// <summary>The properties that the same dimensions of the objects are mapped to now.</summary>
        private static Dictionary<ITakeoffObject, IList<MapInfo>> CurrentMaps(Dictionary<ITakeoffObject, IList<MapInfo>> mapInfos)
        {
            Dictionary<ITakeoffObject, IList<MapInfo>> current = new Dictionary<ITakeoffObject, IList<MapInfo>>();
            foreach (KeyValuePair<ITakeoffObject, IList<MapInfo>> pair in mapInfos)
            {
                List<MapInfo> infos = new List<MapInfo>();
                foreach (MapInfo info in pair.Value)
                {
                    MapInfo old = new MapInfo();
                    old.DimensionName = info.DimensionName;
                    old.MappingPropertyName = MapOf(pair.Key, info.DimensionName);
                    infos.Add(old);
                }
                current[pair.Key] = infos;
            }
            return current;
        }

        private static string MapOf(ITakeoffObject obj, string dimensionName)
        {
            switch (dimensionName)
            {
                case "Area": return obj.MapArea;
                case "Length": return obj.MapLength;
                case "Volume": return obj.MapVolume;
                case "Height": return obj.MapHeight;
                default: return obj.MapThickness;
            }
        }
    }
}
