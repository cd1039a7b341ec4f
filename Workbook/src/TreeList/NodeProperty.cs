namespace Autodesk.Takeoff.Workbook.TreeList
{
    /// <summary>
    /// Field names of the holder columns that carry row data rather than cells. Column dragging
    /// never drops onto a column bound to one of them.
    /// </summary>
    public enum NodeProperty
    {
        ParentRowIDHolder,
        NodeTypeHolder,
        TileHeightHolder,
        TileWidthHolder
    }
}
