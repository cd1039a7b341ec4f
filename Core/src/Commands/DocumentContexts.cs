using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>Context of the copy, cut, paste and delete commands of document elements.</summary>
    public class CopyPasteCmdContext
    {
        /// <summary>Creates the context; pasting goes to the first element.</summary>
        public CopyPasteCmdContext(List<IDocumentElement> elements) { Elements = elements ?? new List<IDocumentElement>(); }
        /// <summary>The elements.</summary>
        public List<IDocumentElement> Elements { get; private set; }
    }

    /// <summary>Context of the commands that place document elements at a target element.</summary>
    public class PlaceSectionsCmdContext
    {
        /// <summary>Creates the context.</summary>
        public PlaceSectionsCmdContext(IDocumentElement target, PasteStyle style)
        {
            Target = target;
            Style = style;
        }
        /// <summary>The element placed at; null for the top of the tree.</summary>
        public IDocumentElement Target { get; private set; }
        /// <summary>Where the elements go from the target.</summary>
        public PasteStyle Style { get; private set; }
    }

    /// <summary>Context of NEWFOLDER: the folder's title and where it goes.</summary>
    public class NewFolderCmdContext : PlaceSectionsCmdContext
    {
        /// <summary>Creates the context: into a target folder, else beside the target.</summary>
        public NewFolderCmdContext(IDocumentElement target, string title) : base(target, PasteStyle.Into) { Title = title; }
        /// <summary>The title of the folder.</summary>
        public string Title { get; private set; }
    }

    /// <summary>Context of IMPORT: the files to make documents of.</summary>
    public class ImportFilesCmdContext : PlaceSectionsCmdContext
    {
        /// <summary>Creates the context.</summary>
        public ImportFilesCmdContext(IList<string> files, IDocumentElement target, PasteStyle style) : base(target, style) { Files = files; }
        /// <summary>The files.</summary>
        public IList<string> Files { get; private set; }
    }

    /// <summary>Context of MoveSectionCmd: the elements to move.</summary>
    public class MoveSectionsCmdContext : PlaceSectionsCmdContext
    {
        /// <summary>Creates the context.</summary>
        public MoveSectionsCmdContext(IList<IDocumentElement> elements, IDocumentElement target, PasteStyle style) : base(target, style) { Elements = elements; }
        /// <summary>The elements.</summary>
        public IList<IDocumentElement> Elements { get; private set; }
    }

    /// <summary>Context of DELETESHEETCOMPARE.</summary>
    public class DeleteComparisonCmdContext
    {
        /// <summary>Creates the context.</summary>
        public DeleteComparisonCmdContext(IComparisonResult result) { ComparisonResult = result; }
        /// <summary>The comparison.</summary>
        public IComparisonResult ComparisonResult { get; private set; }
    }

    /// <summary>Context of MODIFYSHEETCOMPARENAME.</summary>
    public class ModifyComparisonNameCmdContext
    {
        /// <summary>Creates the context.</summary>
        public ModifyComparisonNameCmdContext(IComparisonResult result, string name)
        {
            ComparisonResult = result;
            Name = name;
        }
        /// <summary>The comparison.</summary>
        public IComparisonResult ComparisonResult { get; private set; }
        /// <summary>The new name.</summary>
        public string Name { get; private set; }
    }
}
