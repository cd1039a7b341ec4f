using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common
{
    /// <summary>Builds the full work breakdown code of an entity from the codes of its groups and items.</summary>
    public static class ConcatenatedWBS
    {
        /// <summary>
        /// The codes of the entity and its ancestors, outermost first, joined by dots; empty codes are left out.
        /// </summary>
        public static string getConcatenatedWBS(ITakeoffEntity entity)
        {
            List<string> codes = new List<string>();
            for (ITakeoffEntity current = entity; current != null; current = current.Parent)
            {
                ITakeoffItem item = current as ITakeoffItem;
                ITakeoffGroup group = current as ITakeoffGroup;
                string code = item != null ? item.WBS : (group != null ? group.WBS : null);
                if (!string.IsNullOrEmpty(code))
                {
                    codes.Insert(0, code);
                }
            }
            return string.Join(".", codes.ToArray());
        }
    }
}
