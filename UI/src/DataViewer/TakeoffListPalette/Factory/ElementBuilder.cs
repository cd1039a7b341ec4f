namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Factory
{
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl;
    using DevExpress.XtraTreeList.Columns;

    /// <summary>
    /// Makes the columns of the takeoff list and its nodes: a node per entity, holding the entity and its
    /// cell values.
    /// </summary>
    public class ElementBuilder
    {
        private PaletteTreeList mTreeList;

        /// <summary>Creates the builder of the tree list.</summary>
        public ElementBuilder(PaletteTreeList treeList)
        {
            mTreeList = treeList;
        }

        /// <summary>
        /// Adds a shown column at the index (its absolute and visible index) with the caption and name; the
        /// user may sort by it, edit its cells and drag it to another place as the flags say.
        /// </summary>
        public TreeListColumn AddColumn(int index, string caption, string name, bool allowSort, bool allowEdit, bool allowMove)
        {
            TreeListColumn column = mTreeList.Columns.Add();
            column.Caption = caption;
            column.Name = name;
            column.FieldName = name;
            column.OptionsColumn.AllowSort = allowSort;
            column.OptionsColumn.AllowEdit = allowEdit;
            column.OptionsColumn.AllowMove = allowMove;
            column.VisibleIndex = index;
            return column;
        }

        /// <summary>
        /// Adds the node of the entity under the parent node (at the top when it is null), with the entity's
        /// states and colour and its cells but Description, which the caller sets with the object count.
        /// </summary>
        public CommonTreeListNode CreateTreeListNode(ITakeoffEntity entity, CommonTreeListNode parent)
        {
            CommonTreeListNode node = (CommonTreeListNode)mTreeList.AppendNode(null, parent);
            node.TakeoffEntity = entity;
            node.Locked = entity.Locked;
            node.Show = entity.Visible;
            node.AbsoluteId = entity.DatabaseID;
            node.ParentId = entity.Parent != null ? entity.Parent.DatabaseID : -1;
            node.IsInstances = entity is ITakeoffObject;
            node.CanHasChildren = !(entity is ITakeoffObject);
            ITakeoffItem item = (entity as ITakeoffItem) ?? (entity.Parent as ITakeoffItem);
            if (item != null)
            {
                node.Color = item.Color;
            }
            node.SetValue("WBS", entity.WBS);
            node.SetValue("Type", entity is ITakeoffItem ? ((ITakeoffItem)entity).NameOfType
                : (entity is ITakeoffObject ? ((ITakeoffObject)entity).NameOfType : string.Empty));
            foreach (string dimension in new string[] { "Length", "Area", "Volume", "Height", "Thickness" })
            {
                node.SetValue(dimension, GetMappingString(entity, dimension));
            }
            node.SetValue("LastModified", entity.LastModifiedTime);
            node.SetValue("Remarks", entity.Remarks);
            return node;
        }

        /// <summary>The drawing property a dimension of an object is mapped to; for an item, its objects' common one.</summary>
        private string GetMappingString(ITakeoffEntity entity, string dimension)
        {
            if (entity is ITakeoffItem)
            {
                return mTreeList.GetItemMappingString((ITakeoffItem)entity, dimension);
            }
            ITakeoffObject obj = entity as ITakeoffObject;
            if (obj == null)
            {
                return string.Empty;
            }
            switch (dimension)
            {
                case "Length": return obj.MapLength;
                case "Area": return obj.MapArea;
                case "Volume": return obj.MapVolume;
                case "Height": return obj.MapHeight;
                default: return obj.MapThickness;
            }
        }
    }
}
