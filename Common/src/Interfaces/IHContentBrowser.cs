using System;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>The documents palette, as the main window and the core reach it.</summary>
    public interface IHContentBrowser
    {
        /// <summary>The name of the view: List, LargeThumbnail, SmallThumbnail or Detail.</summary>
        string View { get; set; }
        /// <summary>Whether a warning is shown for sheets without units.</summary>
        bool ShowingWarningIfNoUnits { get; set; }

        /// <summary>Shows the properties dialog of the element at the page given (0 to 2).</summary>
        void ShowProperties(IDocumentElement element, int initialPageNumber);
        /// <summary>Switches to the view of the given name.</summary>
        void SetCurrentView(string viewName);
        /// <summary>Activates a document given as a node, an index or an address.</summary>
        void Activate(object nodeID);
        /// <summary>Brings the units of a visited document up to date.</summary>
        void SyncAllinNode(object nodeID);
        /// <summary>Selects every document.</summary>
        void SelectAll();
        /// <summary>Copies the selected documents.</summary>
        void Copy();
        /// <summary>Cuts the selected documents.</summary>
        void Cut();
        /// <summary>Pastes the documents copied or cut.</summary>
        void Paste();
        /// <summary>Makes a folder in the selected one, or at the top.</summary>
        void CreateNewFolder();
        /// <summary>Visits every sheet in the viewer under a progress window; publishes to the file when one is given.</summary>
        void VisitingAllSheets(string title, string instruction, bool visitVisited, bool resumeAfterVisit, string publishedFile, bool bNeedToSetDirty);
        /// <summary>Publishes the project to a DWF file under a progress window.</summary>
        void PublishToDWF(ITakeoffInstance takeoffInstance, string publishFilePath);
    }
}
