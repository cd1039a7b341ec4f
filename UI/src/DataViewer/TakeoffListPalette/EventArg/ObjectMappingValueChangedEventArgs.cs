/*
 * Event data that carries a list of takeoff objects with a mapping value and a mapping type. All
 * three are fixed in the constructor and exposed read-only. The list reference is stored as given.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg
{
    public class ObjectMappingValueChangedEventArgs : EventArgs
    {
        private string mMappingType;

        private IList<ITakeoffObject> mObjects;
        private string mMapping;

        public ObjectMappingValueChangedEventArgs(IList<ITakeoffObject> objects, string mapping, string mappingType)
        {
            mObjects = objects;
            mMapping = mapping;
            mMappingType = mappingType;
        }

        /// <summary>
        /// Returns the mappingType constructor argument under the name DimensionName.
        /// </summary>
        public string DimensionName
        {
            get
            {
                return mMappingType;
            }
        }


        public IList<ITakeoffObject> Objects
        {
            get
            {
                return mObjects;
            }
        }
        public string MappingValue
        {
            get
            {
                return mMapping;
            }
        }
    }
}
