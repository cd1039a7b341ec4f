// Stand-in for the third-party UI library (DevExpress.XtraTreeList: event data of nodes, cells,
// columns and dragging): written from its callers in this repository, built on System.Windows.Forms.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    /// <summary>Data of the paint of a node's images: the select image in SelectRect.</summary>
    public class CustomDrawNodeImagesEventArgs : CustomDrawEventArgs
    {
        /// <summary>Creates the data of the node's images in their bounds.</summary>
        public CustomDrawNodeImagesEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, TreeListNode node,
            int selectImageIndex, int stateImageIndex, Rectangle selectRect, Rectangle stateRect, Point selectImageLocation, Point stateImageLocation)
            : base(cache, bounds, appearance)
        {
            Node = node;
            SelectImageIndex = selectImageIndex;
            StateImageIndex = stateImageIndex;
            SelectRect = selectRect;
            StateRect = stateRect;
        }

        /// <summary>Gets the node.</summary>
        public TreeListNode Node { get; private set; }
        /// <summary>Gets the index of the select image.</summary>
        public int SelectImageIndex { get; private set; }
        /// <summary>Gets the index of the state image.</summary>
        public int StateImageIndex { get; private set; }
        /// <summary>Gets the bounds of the select image.</summary>
        public Rectangle SelectRect { get; private set; }
        /// <summary>Gets the bounds of the state image.</summary>
        public Rectangle StateRect { get; private set; }
    }

    /// <summary>Data of a node's row height: the height the handler may change.</summary>
    public class CalcNodeHeightEventArgs : NodeEventArgs
    {
        internal CalcNodeHeightEventArgs(TreeListNode node, int nodeHeight) : base(node)
        {
            NodeHeight = nodeHeight;
        }

        /// <summary>Gets or sets the height of the node's row.</summary>
        public int NodeHeight { get; set; }
    }

    /// <summary>Data of a request for a node's select image.</summary>
    public class GetSelectImageEventArgs : NodeEventArgs
    {
        internal GetSelectImageEventArgs(TreeListNode node) : base(node)
        {
            NodeImageIndex = -1;
        }

        /// <summary>Gets or sets the index of the image; -1 for none.</summary>
        public int NodeImageIndex { get; set; }
    }

    /// <summary>Data of a request for a cell's appearance.</summary>
    public class GetCustomNodeCellStyleEventArgs : NodeEventArgs
    {
        internal GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) : base(node)
        {
            Column = column;
            Appearance = appearance;
        }

        /// <summary>Gets the column.</summary>
        public TreeListColumn Column { get; private set; }
        /// <summary>Gets the appearance the cell is painted with.</summary>
        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>Data of a request for the image shown while nodes are dragged.</summary>
    public class CalcNodeDragImageIndexEventArgs : EventArgs
    {
        /// <summary>Gets or sets the index of the image; -1 for none.</summary>
        public int ImageIndex { get; set; }
    }

    /// <summary>Data of a node about to be dragged by the tree list.</summary>
    public class BeforeDragNodeEventArgs : NodeEventArgs
    {
        internal BeforeDragNodeEventArgs(TreeListNode node) : base(node)
        {
            CanDrag = true;
        }

        /// <summary>Gets or sets whether the tree list drags the node.</summary>
        public bool CanDrag { get; set; }
    }

    /// <summary>Data of a change of a node's values.</summary>
    public class NodeChangedEventArgs : NodeEventArgs
    {
        internal NodeChangedEventArgs(TreeListNode node) : base(node)
        {
        }
    }

    /// <summary>Handles the paint of a node's images.</summary>
    public delegate void CustomDrawNodeImagesEventHandler(object sender, CustomDrawNodeImagesEventArgs e);
    /// <summary>Handles a node's row height.</summary>
    public delegate void CalcNodeHeightEventHandler(object sender, CalcNodeHeightEventArgs e);
    /// <summary>Handles a request for a node's select image.</summary>
    public delegate void GetSelectImageEventHandler(object sender, GetSelectImageEventArgs e);
    /// <summary>Handles a request for a cell's appearance.</summary>
    public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);
    /// <summary>Handles a request for the drag image.</summary>
    public delegate void CalcNodeDragImageIndexEventHandler(object sender, CalcNodeDragImageIndexEventArgs e);
    /// <summary>Handles a node about to be dragged.</summary>
    public delegate void BeforeDragNodeEventHandler(object sender, BeforeDragNodeEventArgs e);
    /// <summary>Handles a change of a node's values.</summary>
    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);
}

namespace DevExpress.XtraTreeList.Selection { internal static class NamespaceDoc { } }
namespace DevExpress.XtraTreeList.Events { internal static class NamespaceDoc { } }
namespace DevExpress.XtraTreeList.Accessibility { internal static class NamespaceDoc { } }
