using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;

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

    /// <summary>A folder of the document tree.</summary>
    public interface IFolder : IDocumentElement
    {
        /// <summary>The elements the folder holds, in order.</summary>
        IList<IDocumentElement> Children { get; }
    }

    /// <summary>A section that is measured on: a sheet or a raster, with its units and scale.</summary>
    public interface ISheetSection : ISection
    {
        /// <summary>The unit that lengths on the drawing are given in.</summary>
        UnitOfMeasurement DrawingUnit { get; set; }
        /// <summary>The unit that measured lengths are shown in.</summary>
        UnitOfMeasurement DisplayUnit { get; set; }
        /// <summary>The scale of the drawing.</summary>
        SectionScaleProperties Scale { get; set; }
    }

    /// <summary>The kinds of element of the document tree.</summary>
    public enum SectionType
    {
        /// <summary>Not known.</summary>
        Unknown,
        /// <summary>Not valid.</summary>
        Invalid,
        /// <summary>The top of the tree.</summary>
        Root,
        /// <summary>A folder.</summary>
        Folder,
        /// <summary>A section of any kind.</summary>
        Section,
        /// <summary>A drawing sheet.</summary>
        Sheet,
        /// <summary>A sheet drawn with shapes.</summary>
        ShapeSheet,
        /// <summary>A sheet standing for a published drawing.</summary>
        ProxyDWFSheet,
        /// <summary>A scanned sheet.</summary>
        ScannedSheet,
        /// <summary>A page of a document.</summary>
        Page,
        /// <summary>A model.</summary>
        Model,
        /// <summary>A two-dimensional model.</summary>
        Model2D,
        /// <summary>A three-dimensional model.</summary>
        Model3D,
        /// <summary>A two-dimensional drawing.</summary>
        Drawing2D,
        /// <summary>A report.</summary>
        Report,
        /// <summary>A raster image.</summary>
        Raster,
        /// <summary>A sheet of markups.</summary>
        Markup,
        /// <summary>An architectural drawing.</summary>
        Architecture,
        /// <summary>A spread of scales.</summary>
        ScaleSpread,
        /// <summary>A takeoff item shown as a document.</summary>
        TakeoffItem,
        /// <summary>A takeoff group shown as a document.</summary>
        TakeoffCategory,
        /// <summary>A sheet compared with another.</summary>
        SHEET_COMPARE
    }

    /// <summary>Where elements go relative to an element they are placed at.</summary>
    public enum PasteStyle
    {
        /// <summary>Before the element, in its folder.</summary>
        Before,
        /// <summary>After the element, in its folder.</summary>
        After,
        /// <summary>Into the element, which is a folder.</summary>
        Into
    }
}
