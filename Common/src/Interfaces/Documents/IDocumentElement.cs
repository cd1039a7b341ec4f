namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>An element of the documents of a project: a folder or a sheet.</summary>
    public interface IDocumentElement
    {
    }
}
