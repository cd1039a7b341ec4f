using System;
using System.Collections.Generic;

using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg
{
    /// <summary>
    /// EventArgs for SelectedNodesChanged event.
    /// </summary>
    public class SelectedNodesChangedEventArgs : EventArgs
    {
        private IList<CommonTreeListNode> mSelectedNodes;
        private IList<CommonTreeListNode> mPreSelectedNodes;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="preSelectedNodes">List of the previously selected nodes.</param>
        /// <param name="selectedNodes">List of the currently selected nodes.</param>
        public SelectedNodesChangedEventArgs(IList<CommonTreeListNode> preSelectedNodes, IList<CommonTreeListNode> selectedNodes)
        {
            mPreSelectedNodes = preSelectedNodes;
            mSelectedNodes = selectedNodes;
        }
        /// <summary>
        /// Returns the nodes currently selected.
        /// </summary>
        public IList<CommonTreeListNode> SelectedNodes
        {
            get
            {
                return mSelectedNodes;
            }
        }
        /// <summary>
        /// Returns the nodes previously selected.
        /// </summary>
        public IList<CommonTreeListNode> PreSelectedNodes
        {
            get
            {
                return mPreSelectedNodes;
            }
        }
    }
}
