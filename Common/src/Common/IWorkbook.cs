namespace Autodesk.Takeoff.Common
{
    /// <summary>Marks the workbook control: the grid of the takeoff tree with its sheets.</summary>
    public interface IWorkbook
    {
    }
}
