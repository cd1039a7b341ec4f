namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// The saved layout of a grid column. Two infos are equal when they name the same column of the same entity's grid.
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>Creates an empty info.</summary>
        public ColumnInfo()
        {
            EntityID = -1;
        }

        /// <summary>Creates the info of a column.</summary>
        public ColumnInfo(int index, string name, int entityId, int visibleIndex, int width)
        {
            Index = index;
            Name = name;
            EntityID = entityId;
            VisibleIndex = visibleIndex;
            Width = width;
        }

        /// <summary>The index of the column among all columns.</summary>
        public int Index { get; set; }
        /// <summary>The name of the column.</summary>
        public string Name { get; set; }
        /// <summary>The caption of the column.</summary>
        public string Caption { get; set; }
        /// <summary>The number of the entity whose grid holds the column; -1 for all.</summary>
        public int EntityID { get; set; }
        /// <summary>The place of the column among the visible ones; -1 when hidden.</summary>
        public int VisibleIndex { get; set; }
        /// <summary>The width of the column.</summary>
        public int Width { get; set; }
        /// <summary>The band that holds the column; null for none.</summary>
        public ColumnInfo Parent { get; set; }

        /// <summary>Infos are equal by entity and name.</summary>
        public override bool Equals(object obj)
        {
            ColumnInfo other = obj as ColumnInfo;
            return other != null && other.EntityID == EntityID && other.Name == Name;
        }

        /// <summary>The hash of the entity and name.</summary>
        public override int GetHashCode()
        {
            return EntityID ^ (Name ?? string.Empty).GetHashCode();
        }
    }
}
