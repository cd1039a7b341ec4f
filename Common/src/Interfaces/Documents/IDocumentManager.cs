namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>The documents of a project.</summary>
    public interface IDocumentManager
    {
        /// <summary>The sheet shown in the viewer; null when none is.</summary>
        ISection ActivatedSection { get; }
    }

    /// <summary>A sheet of a document.</summary>
    public interface ISection : IDocumentElement
    {
        /// <summary>The title of the sheet.</summary>
        string Title { get; }
        /// <summary>The address of the sheet in its document.</summary>
        string Href { get; }
    }

    /// <summary>The properties of a document element that may change.</summary>
    public enum TakeoffDocumentProperties
    {
        /// <summary>The title.</summary>
        DocumentTitle
    }
}
