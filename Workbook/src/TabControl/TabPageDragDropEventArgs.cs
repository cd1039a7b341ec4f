/*
 * Read-only event data for dropping one sheet tab onto another. It holds the source and tag sheet
 * entities and their index positions, all fixed at construction.
 */
using System;
using Autodesk.Takeoff.Common.Interfaces;


namespace Autodesk.Takeoff.Workbook.TabControl
{
    public class TabPageDragDropEventArgs : EventArgs
    {
        private ITakeoffEntity mSourceSheet;
        private ITakeoffEntity mTagSheet;
        private int mSourceSheetIndex;
        private int mTagSheetIndex;

        /// <summary>
        /// The indexes are stored unchecked, so receivers get whatever positions the raiser passed,
        /// including negative or out-of-range values.
        /// </summary>
        public TabPageDragDropEventArgs(ITakeoffEntity sourceSheet, ITakeoffEntity tagSheet, int sourceSheetIndex, int tagSheetIndex)
        {
            mSourceSheet = sourceSheet;
            mTagSheet = tagSheet;
            mSourceSheetIndex = sourceSheetIndex;
            mTagSheetIndex = tagSheetIndex;
        }

        public ITakeoffEntity SourceSheet
        {
            get { return mSourceSheet; }
        }

        public ITakeoffEntity TagSheet
        {
            get { return mTagSheet; }
        }

        public int SourceSheetIndex
        {
            get { return mSourceSheetIndex; }
        }

        public int TagSheetIndex
        {
            get { return mTagSheetIndex; }
        }
    }
}
