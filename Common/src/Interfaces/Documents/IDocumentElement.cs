using System;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    /// <summary>An element of the document tree of a project: a folder or a section.</summary>
    public interface IDocumentElement
    {
        /// <summary>The title shown for the element.</summary>
        string Title { get; set; }
        /// <summary>The description written on the element.</summary>
        string Description { get; set; }
        /// <summary>When the element was changed last.</summary>
        DateTime DateModified { get; }
        /// <summary>When the element was made.</summary>
        DateTime DateCreated { get; }
        /// <summary>The kind of element.</summary>
        SectionType SectionType { get; }
        /// <summary>Where the element lies: the titles of the folders above it, as "/Folder/Sub".</summary>
        string Path { get; }
        /// <summary>The folder that holds the element; null at the top of the tree.</summary>
        IDocumentElement Parent { get; }

        /// <summary>Sets the date of the last change to now.</summary>
        void UpdateDateModified();
    }
}
