using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>Data of OnDataReplace: the takeoff tree of the project was replaced.</summary>
    public class DataReplaceEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public DataReplaceEventArgs(ITakeoffEntity root) { RootTakeoffEntity = root; }
        /// <summary>The root of the new tree; null when there is none.</summary>
        public ITakeoffEntity RootTakeoffEntity { get; private set; }
    }

    /// <summary>Data of EntitiesViewsAdded: markups were drawn for objects.</summary>
    public class MarkupViewsEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public MarkupViewsEventArgs(IList<Markup> markups) { MarkupList = markups; }
        /// <summary>The markups.</summary>
        public IList<Markup> MarkupList { get; private set; }
    }

    /// <summary>Data of LegendVisibilityChanged.</summary>
    public class LegendVisibilityChangedEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public LegendVisibilityChangedEventArgs(IList<string> hrefs, bool visible)
        {
            Hrefs = hrefs;
            Visible = visible;
        }
        /// <summary>The addresses of the sheets.</summary>
        public IList<string> Hrefs { get; private set; }
        /// <summary>Whether their legends are shown now.</summary>
        public bool Visible { get; private set; }
    }
}

namespace Autodesk.Takeoff.Common.Events.Documents
{
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Common.Interfaces.Documents;

    /// <summary>Data of SectionsAdded, SectionsDeleted, SectionsReplace and Reordered.</summary>
    public class SectionsEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public SectionsEventArgs(IList<IDocumentElement> sections) { Sections = sections; }
        /// <summary>The elements; a folder stands for all it holds.</summary>
        public IList<IDocumentElement> Sections { get; private set; }
    }

    /// <summary>Data of SectionActivating: the activation may be cancelled.</summary>
    public class SectionCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>Creates the data.</summary>
        public SectionCancelEventArgs(IDocumentElement section) { Section = section; }
        /// <summary>The element to be activated.</summary>
        public IDocumentElement Section { get; private set; }
    }

    /// <summary>Data of Updating and Updated.</summary>
    public class DocumentEventArgs : EventArgs
    {
    }

    /// <summary>Data of the sheet comparison events.</summary>
    public class ComparisonResultEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public ComparisonResultEventArgs(IComparisonResult result) { ComparisonResult = result; }
        /// <summary>The comparison; null when none is meant.</summary>
        public IComparisonResult ComparisonResult { get; private set; }
    }
}
