using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>The documents of a project.</summary>
    public interface IDocumentManager
    {
        /// <summary>The sheet shown in the viewer; null when none is.</summary>
        ISection ActivatedSection { get; }
        /// <summary>The element with the focus in the documents palette; null when none has it.</summary>
        IDocumentElement FocusedElement { get; set; }
        /// <summary>The elements selected in the documents palette.</summary>
        IList<IDocumentElement> Selection { get; set; }
        /// <summary>Every section of the document tree, in tree order.</summary>
        IList<ISection> Sections { get; }

        /// <summary>The section with the given address; null if there is none.</summary>
        ISection FindSection(string href);
        /// <summary>Shows a section in the viewer, or opens a folder; raises the activation events.</summary>
        void Activate(IDocumentElement element);
        /// <summary>Activates the element and returns once it is active.</summary>
        void ActivateAndWait(IDocumentElement element);
    }

    /// <summary>A document of a project that is shown in the viewer: a sheet, a model, a report or a raster.</summary>
    public interface ISection : IDocumentElement
    {
        /// <summary>The address of the sheet in its document.</summary>
        string Href { get; }
        /// <summary>Who made the document.</summary>
        string Author { get; }
        /// <summary>The page size of the document.</summary>
        Autodesk.Takeoff.Utilities.Parsers.SectionSizeProperties Size { get; }
        /// <summary>A small picture of the document; null when there is none.</summary>
        System.Drawing.Image Thumbnail { get; }
        /// <summary>The number of takeoff objects measured on the document.</summary>
        int TakeoffCount { get; set; }
    }

    /// <summary>The properties of a document element that may change.</summary>
    public enum TakeoffDocumentProperties
    {
        /// <summary>The title.</summary>
        DocumentTitle,
        /// <summary>The description.</summary>
        Description,
        /// <summary>The date of the last change.</summary>
        DateModified,
        /// <summary>The legend of a sheet was shown or hidden.</summary>
        Legend,
        /// <summary>The drawing units of a sheet.</summary>
        Units,
        /// <summary>The scale of a sheet.</summary>
        Scale
    }
}
