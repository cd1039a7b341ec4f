using System;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg
{
    /// <summary>
    /// Data of the palette's ItemTypeChanged: the items picked to take another type, and the type.
    /// </summary>
    public class ItemTypeChangedEventArgs : EventArgs
    {
        private ReadOnlyCollection<ITakeoffItem> mSourceItems;
        private TakeoffEntityType mNewType;

        /// <summary>Creates the data.</summary>
        public ItemTypeChangedEventArgs(ReadOnlyCollection<ITakeoffItem> sourceItems, TakeoffEntityType newType)
        {
            mSourceItems = sourceItems;
            mNewType = newType;
        }

        /// <summary>The items.</summary>
        public ReadOnlyCollection<ITakeoffItem> SourceItems
        {
            get { return mSourceItems; }
        }

        /// <summary>The new type.</summary>
        public TakeoffEntityType NewType
        {
            get { return mNewType; }
        }
    }
}
