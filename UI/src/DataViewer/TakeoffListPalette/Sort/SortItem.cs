namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Sort
{
    /// <summary>A column the takeoff list is sorted by. The palette names it through an alias only.</summary>
    public class SortItem
    {
    }
}
