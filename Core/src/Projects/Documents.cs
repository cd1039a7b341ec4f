using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Projects
{
    /// <summary>
    /// An element of the document tree of a project. Its properties change through their setters, which raise
    /// PropertiesChanged and mark the project as changed.
    /// </summary>
    public abstract class DocumentElement : IDocumentElement
    {
        private string mTitle;
        private string mDescription = string.Empty;

        internal DocumentElement(DocumentManager manager, string title, SectionType sectionType)
        {
            Manager = manager;
            mTitle = title;
            SectionType = sectionType;
            DateCreated = DateTime.Now;
            DateModified = DateCreated;
            Identifier = Guid.NewGuid().ToString();
        }

        /// <summary>The title shown for the element.</summary>
        public string Title
        {
            get { return mTitle; }
            set
            {
                mTitle = value;
                Manager.Changed(this, TakeoffDocumentProperties.DocumentTitle);
            }
        }

        /// <summary>The description written on the element.</summary>
        public string Description
        {
            get { return mDescription; }
            set
            {
                mDescription = value ?? string.Empty;
                Manager.Changed(this, TakeoffDocumentProperties.Description);
            }
        }

        /// <summary>When the element was changed last.</summary>
        public DateTime DateModified { get; private set; }
        /// <summary>When the element was made.</summary>
        public DateTime DateCreated { get; private set; }
        /// <summary>The kind of element.</summary>
        public SectionType SectionType { get; private set; }
        /// <summary>The folder that holds the element; null at the top of the tree.</summary>
        public IDocumentElement Parent { get; internal set; }

        /// <summary>The titles of the folders above the element, as "/Folder/Sub"; "/" at the top.</summary>
        public string Path
        {
            get
            {
                string path = string.Empty;
                for (IDocumentElement parent = Parent; parent != null; parent = parent.Parent)
                {
                    path = "/" + parent.Title + path;
                }
                return path.Length == 0 ? "/" : path;
            }
        }

        internal DocumentManager Manager { get; private set; }
        internal string Identifier { get; private set; }

        /// <summary>Sets the date of the last change to now.</summary>
        public void UpdateDateModified()
        {
            DateModified = DateTime.Now;
            Manager.Changed(this, TakeoffDocumentProperties.DateModified);
        }

        /// <summary>A new element like this one, with the title given, holding copies of what this one holds.</summary>
        internal abstract DocumentElement Copy(string title);

        /// <summary>Takes the identity, description and dates that the element had when its project was saved.</summary>
        internal virtual void Load(string identifier, string description, DateTime created, DateTime modified)
        {
            Identifier = identifier;
            mDescription = description ?? string.Empty;
            DateCreated = created;
            DateModified = modified;
        }

        internal void CopyTo(DocumentElement copy)
        {
            copy.mDescription = mDescription;
        }
    }

    /// <summary>A folder of the document tree.</summary>
    public class DocumentFolder : DocumentElement, IFolder
    {
        private readonly List<IDocumentElement> mChildren = new List<IDocumentElement>();

        internal DocumentFolder(DocumentManager manager, string title) : base(manager, title, SectionType.Folder)
        {
        }

        /// <summary>The elements the folder holds, in order.</summary>
        public IList<IDocumentElement> Children
        {
            get { return mChildren; }
        }

        internal override DocumentElement Copy(string title)
        {
            DocumentFolder copy = new DocumentFolder(Manager, title);
            CopyTo(copy);
            foreach (DocumentElement child in mChildren)
            {
                DocumentElement childCopy = child.Copy(child.Title);
                childCopy.Parent = copy;
                copy.mChildren.Add(childCopy);
            }
            return copy;
        }
    }

    /// <summary>A document made from a file: a sheet, a model, a report or a raster.</summary>
    public class Section : DocumentElement, ISection
    {
        private int mTakeoffCount;

        internal Section(DocumentManager manager, string title, SectionType sectionType, string filePath) : base(manager, title, sectionType)
        {
            FilePath = filePath;
            Href = filePath + "#" + Identifier;
            Author = Environment.UserName;
            Size = SectionSizeProperties.NANSize;
        }

        /// <summary>The file the document was made from.</summary>
        public string FilePath { get; private set; }
        /// <summary>The address of the document: its file and its own identifier.</summary>
        public string Href { get; private set; }
        /// <summary>Who made the document.</summary>
        public string Author { get; internal set; }
        /// <summary>The page size; no size when the file gives none.</summary>
        public SectionSizeProperties Size { get; internal set; }
        /// <summary>A small picture of the document; null when the file gives none.</summary>
        public Image Thumbnail { get; internal set; }

        /// <summary>The number of takeoff objects on the document; a change of it changes the legend.</summary>
        public int TakeoffCount
        {
            get { return mTakeoffCount; }
            set
            {
                if (mTakeoffCount != value)
                {
                    mTakeoffCount = value;
                    Manager.Changed(this, TakeoffDocumentProperties.Legend);
                }
            }
        }

        internal override DocumentElement Copy(string title)
        {
            Section copy = CreateCopy(title);
            CopyTo(copy);
            copy.Author = Author;
            copy.Size = Size;
            copy.Thumbnail = Thumbnail;
            return copy;
        }

        internal virtual Section CreateCopy(string title)
        {
            return new Section(Manager, title, SectionType, FilePath);
        }

        /// <summary>Takes the identity, and so the address, that the document had when its project was saved.</summary>
        internal override void Load(string identifier, string description, DateTime created, DateTime modified)
        {
            base.Load(identifier, description, created, modified);
            Href = FilePath + "#" + identifier;
        }
    }

    /// <summary>A document that is measured on, a sheet or a raster, with its units and scale.</summary>
    public class SheetSection : Section, ISheetSection
    {
        private UnitOfMeasurement mDrawingUnit;
        private UnitOfMeasurement mDisplayUnit;
        private SectionScaleProperties mScale;

        internal SheetSection(DocumentManager manager, string title, SectionType sectionType, string filePath) : base(manager, title, sectionType, filePath)
        {
            mScale = sectionType == SectionType.Raster ? SectionScaleProperties.NaN : SectionScaleProperties.Published;
        }

        /// <summary>The unit that lengths on the drawing are given in.</summary>
        public UnitOfMeasurement DrawingUnit
        {
            get { return mDrawingUnit; }
            set
            {
                mDrawingUnit = value;
                Manager.Changed(this, TakeoffDocumentProperties.Units);
            }
        }

        /// <summary>The unit that measured lengths are shown in.</summary>
        public UnitOfMeasurement DisplayUnit
        {
            get { return mDisplayUnit; }
            set
            {
                mDisplayUnit = value;
                Manager.Changed(this, TakeoffDocumentProperties.Units);
            }
        }

        /// <summary>The scale of the drawing.</summary>
        public SectionScaleProperties Scale
        {
            get { return mScale; }
            set
            {
                mScale = value;
                Manager.Changed(this, TakeoffDocumentProperties.Scale);
            }
        }

        /// <summary>Takes the units and scale that the sheet had when its project was saved.</summary>
        internal void Load(UnitOfMeasurement drawingUnit, UnitOfMeasurement displayUnit, SectionScaleProperties scale)
        {
            mDrawingUnit = drawingUnit;
            mDisplayUnit = displayUnit;
            mScale = scale;
        }

        internal override Section CreateCopy(string title)
        {
            SheetSection copy = new SheetSection(Manager, title, SectionType, FilePath);
            copy.mDrawingUnit = mDrawingUnit;
            copy.mDisplayUnit = mDisplayUnit;
            copy.mScale = mScale;
            return copy;
        }
    }

    /// <summary>
    /// The document tree of a project, the active section, and the focus and selection of the documents palette.
    /// Each change of the tree raises its document event.
    /// </summary>
    public class DocumentManager : IDocumentManager
    {
        private static readonly string[] mRasterExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };
        private static readonly string[] mModelExtensions = { ".ifc", ".nwc", ".nwd", ".fbx", ".obj" };
        private readonly List<IDocumentElement> mElements = new List<IDocumentElement>();
        private readonly TakeoffCore mCore;
        private readonly TakeoffProject mProject;
        private IList<IDocumentElement> mSelection = new List<IDocumentElement>();

        internal DocumentManager(TakeoffCore core, TakeoffProject project)
        {
            mCore = core;
            mProject = project;
        }

        /// <summary>The top elements of the tree, in order.</summary>
        public IList<IDocumentElement> Elements
        {
            get { return mElements.AsReadOnly(); }
        }

        /// <summary>The section shown in the viewer; null when none is.</summary>
        public ISection ActivatedSection { get; private set; }
        /// <summary>The element with the focus in the documents palette; null when none has it.</summary>
        public IDocumentElement FocusedElement { get; set; }

        /// <summary>The elements selected in the documents palette; never null.</summary>
        public IList<IDocumentElement> Selection
        {
            get { return mSelection; }
            set { mSelection = value ?? new List<IDocumentElement>(); }
        }

        /// <summary>Every section of the tree, in tree order.</summary>
        public IList<ISection> Sections
        {
            get
            {
                List<ISection> sections = new List<ISection>();
                foreach (IDocumentElement element in All(mElements))
                {
                    if (element is ISection)
                    {
                        sections.Add((ISection)element);
                    }
                }
                return sections;
            }
        }

        /// <summary>The section with the given address; null if there is none.</summary>
        public ISection FindSection(string href)
        {
            foreach (ISection section in Sections)
            {
                if (section.Href == href)
                {
                    return section;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens a folder (FolderActivated), or makes a section the one shown: SectionActivating, which may cancel,
        /// then SectionActivated.
        /// </summary>
        public void Activate(IDocumentElement element)
        {
            ISection section = element as ISection;
            if (section == null)
            {
                mCore.Documents.RaiseFolderActivated(element);
            }
            else if (mCore.Documents.RaiseSectionActivating(section))
            {
                ActivatedSection = section;
                mCore.Editor.CurrentSectionHref = section.Href;
                mCore.Documents.RaiseSectionActivated(section);
                // Under the workbook's Sheet filter (0, the default), which entities are shown depends on the active sheet.
                int filter = 0;
                mProject.ProjectSettings.GetProjectSetting("WorkbookFilter", ref filter);
                if (filter == 0)
                {
                    mProject.EntityProcessor.ShowAnew();
                }
            }
        }

        /// <summary>Activates the element; the activation is done when this returns.</summary>
        public void ActivateAndWait(IDocumentElement element)
        {
            Activate(element);
        }

        /// <summary>
        /// Makes a folder at the target (into a folder, else beside the element, else at the top) with the title, or
        /// the title and the lowest free "(n)" when a neighbour has it; raises SectionsAdded and FolderCreated.
        /// </summary>
        public IFolder CreateFolder(IDocumentElement target, string title)
        {
            List<IDocumentElement> siblings;
            int index;
            IDocumentElement parent = Place(target, PasteStyle.Into, out siblings, out index);
            DocumentFolder folder = new DocumentFolder(this, UniqueTitle(siblings, title));
            Insert(new DocumentElement[] { folder }, siblings, index, parent);
            mCore.Documents.RaiseFolderCreated(folder);
            return folder;
        }

        /// <summary>
        /// Makes a document of each file that exists at the target: a raster of an image, a model of a model file, a
        /// sheet of any other file; raises SectionsAdded. Returns the documents made.
        /// </summary>
        public IList<IDocumentElement> Import(IList<string> files, IDocumentElement target, PasteStyle style)
        {
            List<IDocumentElement> siblings;
            int index;
            IDocumentElement parent = Place(target, style, out siblings, out index);
            List<DocumentElement> sections = new List<DocumentElement>();
            foreach (string file in files)
            {
                if (File.Exists(file))
                {
                    sections.Add(CreateSection(file, UniqueTitle(siblings, System.IO.Path.GetFileNameWithoutExtension(file))));
                }
            }
            Insert(sections, siblings, index, parent);
            return sections.ConvertAll(s => (IDocumentElement)s);
        }

        /// <summary>Moves the elements to the target, keeping what they hold; raises Reordered.</summary>
        public void Move(IList<IDocumentElement> elements, IDocumentElement target, PasteStyle style)
        {
            List<DocumentElement> moved = TopMost(elements);
            moved.Remove(target as DocumentElement);
            foreach (DocumentElement element in moved)
            {
                Siblings(element).Remove(element);
            }
            List<IDocumentElement> siblings;
            int index;
            IDocumentElement parent = Place(target, style, out siblings, out index);
            foreach (DocumentElement element in moved)
            {
                element.Parent = parent;
                siblings.Insert(index++, element);
            }
            mProject.IsDirty = true;
            mCore.Documents.RaiseReordered(moved.ConvertAll(e => (IDocumentElement)e));
        }

        /// <summary>Puts copies of the elements, and of what they hold, at the target; raises SectionsAdded.</summary>
        public void Paste(IList<IDocumentElement> elements, IDocumentElement target, PasteStyle style)
        {
            List<IDocumentElement> siblings;
            int index;
            IDocumentElement parent = Place(target, style, out siblings, out index);
            List<DocumentElement> copies = new List<DocumentElement>();
            foreach (DocumentElement element in TopMost(elements))
            {
                copies.Add(element.Copy(UniqueTitle(siblings, element.Title)));
            }
            Insert(copies, siblings, index, parent);
        }

        /// <summary>Deletes the elements with what they hold; raises SectionsDeleted.</summary>
        public void Delete(IList<IDocumentElement> elements)
        {
            List<DocumentElement> deleted = TopMost(elements);
            foreach (DocumentElement element in deleted)
            {
                Siblings(element).Remove(element);
                if (ActivatedSection != null && (ActivatedSection == element || All(new IDocumentElement[] { element }).Contains(ActivatedSection)))
                {
                    ActivatedSection = null;
                    mCore.Editor.CurrentSectionHref = string.Empty;
                }
            }
            mProject.IsDirty = true;
            mCore.Documents.RaiseSectionsDeleted(deleted.ConvertAll(e => (IDocumentElement)e));
        }

        /// <summary>Puts an element read from the project's file at the end of the folder (at the top without one), with no event.</summary>
        internal void Load(DocumentElement element, IFolder folder)
        {
            element.Parent = folder;
            (folder == null ? mElements : (List<IDocumentElement>)folder.Children).Add(element);
        }

        /// <summary>The element with the identifier given to it; null if there is none.</summary>
        internal IDocumentElement Find(string identifier)
        {
            foreach (DocumentElement element in All(mElements))
            {
                if (element.Identifier == identifier)
                {
                    return element;
                }
            }
            return null;
        }

        internal void Changed(DocumentElement element, TakeoffDocumentProperties property)
        {
            mProject.IsDirty = true;
            mCore.Documents.RaisePropertiesChanged(property, element);
        }

        /// <summary>The elements and all they hold, in tree order.</summary>
        internal static List<IDocumentElement> All(IEnumerable<IDocumentElement> elements)
        {
            List<IDocumentElement> all = new List<IDocumentElement>();
            foreach (IDocumentElement element in elements)
            {
                all.Add(element);
                IFolder folder = element as IFolder;
                if (folder != null)
                {
                    all.AddRange(All(folder.Children));
                }
            }
            return all;
        }

        private Section CreateSection(string file, string title)
        {
            string extension = System.IO.Path.GetExtension(file).ToLowerInvariant();
            if (Array.IndexOf(mModelExtensions, extension) >= 0)
            {
                return new Section(this, title, SectionType.Model, file);
            }
            bool raster = Array.IndexOf(mRasterExtensions, extension) >= 0;
            SheetSection sheet = new SheetSection(this, title, raster ? SectionType.Raster : SectionType.Sheet, file);
            TakeoffProjectSettings settings = mProject.ProjectSettings;
            if (settings.DrawingUnitsDefaultCheckBoxChecked)
            {
                sheet.DrawingUnit = settings.DefaultUnitOfDrawingUnit;
            }
            if (raster)
            {
                using (Image image = Image.FromFile(file))
                {
                    sheet.Size = new SectionSizeProperties(image.Width / image.HorizontalResolution, image.Height / image.VerticalResolution);
                    sheet.Thumbnail = new Bitmap(image, Fit(image.Size, new Size(108, 83)));
                }
            }
            mCore.SetSheetVisitingDirty(sheet.Href, true);
            return sheet;
        }

        private static Size Fit(Size size, Size box)
        {
            double ratio = Math.Min((double)box.Width / size.Width, (double)box.Height / size.Height);
            return new Size(Math.Max(1, (int)(size.Width * ratio)), Math.Max(1, (int)(size.Height * ratio)));
        }

        private void Insert(IList<DocumentElement> elements, List<IDocumentElement> siblings, int index, IDocumentElement parent)
        {
            foreach (DocumentElement element in elements)
            {
                element.Parent = parent;
                siblings.Insert(index++, element);
            }
            mProject.IsDirty = true;
            mCore.Documents.RaiseSectionsAdded(new List<DocumentElement>(elements).ConvertAll(e => (IDocumentElement)e));
        }

        /// <summary>
        /// The folder the target places into (null for the top), its list and the index: into a folder at its end,
        /// before or after an element in its folder, at the top when there is no target (at the start for Before,
        /// else at the end).
        /// </summary>
        private IDocumentElement Place(IDocumentElement target, PasteStyle style, out List<IDocumentElement> siblings, out int index)
        {
            if (target == null)
            {
                siblings = mElements;
                index = style == PasteStyle.Before ? 0 : mElements.Count;
                return null;
            }
            if (style == PasteStyle.Into && target is IFolder)
            {
                siblings = (List<IDocumentElement>)((IFolder)target).Children;
                index = siblings.Count;
                return target;
            }
            siblings = Siblings(target);
            index = siblings.IndexOf(target) + (style == PasteStyle.Before ? 0 : 1);
            return target.Parent;
        }

        private List<IDocumentElement> Siblings(IDocumentElement element)
        {
            return element.Parent == null ? mElements : (List<IDocumentElement>)((IFolder)element.Parent).Children;
        }

        /// <summary>The elements that are not held by another of them.</summary>
        private static List<DocumentElement> TopMost(IList<IDocumentElement> elements)
        {
            List<DocumentElement> top = new List<DocumentElement>();
            foreach (IDocumentElement element in elements)
            {
                bool held = false;
                for (IDocumentElement parent = element.Parent; parent != null && !held; parent = parent.Parent)
                {
                    held = elements.Contains(parent);
                }
                if (!held && element is DocumentElement && !top.Contains((DocumentElement)element))
                {
                    top.Add((DocumentElement)element);
                }
            }
            return top;
        }

        /// <summary>The title, or the title and the lowest free "(n)" from 2 when a neighbour has it.</summary>
        private static string UniqueTitle(List<IDocumentElement> siblings, string title)
        {
            string unique = title;
            for (int n = 2; siblings.Exists(e => string.Equals(e.Title, unique, StringComparison.CurrentCultureIgnoreCase)); n++)
            {
                unique = title + "(" + n + ")";
            }
            return unique;
        }
    }
}
