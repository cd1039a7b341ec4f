/*
 * Wraps a document element kept in the node's Tag so a DevExpress tree list can show and edit it.
 * Most properties read that element through the private Element cast and fall back to a default
 * (empty string, NaN scale, unknown unit, current time, default image) when the Tag holds no
 * element or the element lacks the needed interface. Cell text goes through the overridden
 * SetValue, which turns any column identifier into a field name and localizes modified-date
 * strings. UpdateDrawingUnits, TakeoffCount and BindingDataChangedCore push element values into
 * cells as formatted strings, while edits flow back to the element only for the title and
 * description columns.
 */
namespace Autodesk.Takeoff.ContentBrowser.UI
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text;

    using DevExpress.Data;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using Autodesk.Takeoff.Calculate.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Documents;
    using Autodesk.Takeoff.ContentBrowser.Properties;
    using Autodesk.Takeoff.Utilities.Common;
    using Autodesk.Takeoff.Utilities.Parsers;
    using Autodesk.Takeoff.Utilities.UOM;

    /// <summary>
    /// This class represents a node in the ContentBrowserTreeList.
    /// </summary>
    public class ContentBrowserTreeListNode : TreeListNode
    {
        bool mLegend = false;
        /// <summary>
        /// Set once in the constructor and never reassigned, so it stays null when the owning
        /// collection's tree list is not a ContentBrowserTreeList; SetInternalValue then refuses
        /// every edit.
        /// </summary>
        ContentBrowserTreeList mOwnerTreeList = null;
        /// <summary>
        /// Plain flag kept for callers; the node itself never reads it and the constructor starts
        /// it at false.
        /// </summary>
        bool mVisited = false;
        /// <summary>
        /// Stays Color.Empty unless a caller assigns a color through CustomBackColor.
        /// </summary>
        System.Drawing.Color mCustomBackColor = Color.Empty;
        /// <summary>
        /// Holds the last count assigned through TakeoffCount; the getter reads the section
        /// instead.
        /// </summary>
        int mTakeoffCount = 0;
        SectionScaleProperties mScale = SectionScaleProperties.NaN;

        #region Constructors

        /// <summary>
        /// The owner may be null, which leaves the node without an owner tree list.
        /// </summary>
        public ContentBrowserTreeListNode(int id, TreeListNodes owner)
            : base(id, owner)
        {
            if (owner != null)
            {
                // The as-cast yields null rather than throwing when the owning tree list is a
                // different TreeList type.
                mOwnerTreeList = owner.TreeList as ContentBrowserTreeList;
            }
            mVisited = false;
        }
        #endregion

        #region Public_Methods

        public bool HasUnknownUnits()
        {
            // Only sheet and section nodes are checked, and other types always report false. A
            // section whose element is not an ISheetSection still reports true, because
            // DrawingUnits and DisplayUnits fall back to UOMUnknown.
            if ((this.SectionType == SectionType.Section || this.SectionType == SectionType.Sheet)
                && (this.DisplayUnits == UnitOfMeasurement.UOMUnknown || this.DisplayUnits == UnitOfMeasurement.UOMUnknown || this.DrawingUnits == UnitOfMeasurement.UOMUnknown || this.DrawingUnits == UnitOfMeasurement.UOMUnknown))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Refreshes the units cell from the element's drawing unit so that the cell text follows
        /// changes made through DrawingUnits.
        /// </summary>
        public void UpdateDrawingUnits()
        {
            if (this.SectionType == SectionType.Sheet || this.SectionType == SectionType.Section)
            {
                // An unknown unit shows as a blank cell instead of being converted to text.
                if (DrawingUnits != UnitOfMeasurement.UOMUnknown)
                {
                    SetValue(ContentBrowserColumns.UnitsFieldName, DocumentUnitStringConverter.ConvertToString(this.DrawingUnits));
                }
                else
                {
                    SetValue(ContentBrowserColumns.UnitsFieldName, string.Empty);
                }
            }
        }

        #endregion


        #region Private_Methods

        /// <summary>
        /// Internal method to set the value of the document element object
        /// </summary>
        /// <param name="fieldName">the column name of the value to set</param>
        private bool SetInternalValue(string fieldName, object columnValue)
        {
            // Refuses the edit before touching the element. The boolean result tells the caller
            // whether a writable column was matched.
            if (OwnerTreeList == null || fieldName == null)
            {
                return false;
            }

            bool changed = false;

            // A value that is not a string becomes null here, so the title or description is set
            // to null.
            string strValue = columnValue as string;
            // Only the title and description columns write back to the element. Every other field
            // name leaves the element untouched and returns false.
            if (fieldName == ContentBrowserColumns.TitleFieldName)
            {
                Title = strValue;
                changed = true;
            }
            else if (fieldName == ContentBrowserColumns.DescriptionFieldName)
            {
                Description = strValue;
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Accepts the three kinds of identifier the tree list uses: a column index, a
        /// TreeListColumn, or a field name string. Anything else maps to an empty field name, which
        /// matches no special case in SetValue.
        /// </summary>
        private string convertIdToFieldName(object columnID)
        {
            // An int is treated as an index into the owning tree list's Columns collection.
            if (columnID is int)
            {
                int id = Int32.MinValue;
                id = (int)columnID;
                return this.TreeList.Columns[id].FieldName;
            }
            // This is checked after the int case because a boxed int can never be a
            // TreeListColumn.
            TreeListColumn col = columnID as TreeListColumn;
            if (col != null)
            {
                return col.FieldName;
            }

            // A string identifier is assumed to already be the field name and is returned
            // unchanged.
            string str = columnID as string;
            if (str != null)
            {
                return str;
            }

            return string.Empty;
        }

        /// <summary>
        /// Private helper to compute the parent section hierarchy of the active node
        /// </summary>
        private string CalcPath()
        {
            // The walk starts at the parent, so the node's own title is never part of the path.
            ContentBrowserTreeListNode parent = this.ParentNode as ContentBrowserTreeListNode;

            StringBuilder builder = new StringBuilder();
            // Each ancestor's title is prepended with a leading slash. For a node under "Plans",
            // which sits under the root "Project", the first pass gives "/Plans" and the second
            // gives "/Project/Plans".
            while (parent != null)
            {
                builder.Insert(0, parent.Title);
                builder.Insert(0, "/");

                parent = parent.ParentNode as ContentBrowserTreeListNode;
            }

            // The builder stays empty only when there is no ancestor at all, since every pass adds
            // a slash even for an empty title. A top-level node therefore gets "/".
            if (builder.Length == 0)
            {
                return "/";
            }

            return builder.ToString();
        }

        /// <summary>
        /// Helper used to update the scale value.
        /// </summary>
        private void BindingDataChangedCore()
        {
            // A node without a Tag has no element, so there is no scale to show.
            if (Tag == null)
            {
                return;
            }
            // Only sheets and sections carry a scale. The cell receives the string from
            // ScaleValue, not the SectionScaleProperties value.
            if (this.SectionType == SectionType.Sheet || this.SectionType == SectionType.Section)
            {
                this.SetValue(ContentBrowserColumns.ScaleFieldName, this.ScaleValue);
            }
        }
        #endregion

        // General Read-Only
        public string Author
        {
            get
            {
                // Author, Size, Thumbnail, Href and TakeoffCount need the ISection interface,
                // which is narrower than the IDocumentElement that Element returns.
                Autodesk.Takeoff.Common.Interfaces.Documents.ISection sectionObj = Element as Autodesk.Takeoff.Common.Interfaces.Documents.ISection;
                if (sectionObj != null)
                {
                    return sectionObj.Author;
                }
                return string.Empty;
            }
        }

        #region Public_Properties

        /// <summary>
        /// Retrieves the title of this content browser node
        /// </summary>
        public string Title
        {
            get
            {
                if (Element != null)
                {
                    return Element.Title;
                }
                return string.Empty;
            }
            set
            {
                if (this.Element != null)
                {
                    this.Element.Title = value;
                }
            }
        }

        /// <summary>
        /// Retrieves or sets the description of this content browser node
        /// </summary> 
        public string Description
        {
            get
            {
                if (Element != null)
                {
                    return Element.Description;
                }
                return string.Empty;
            }
            set
            {
                if (this.Element != null)
                {
                    this.Element.Description = value;
                }
            }
        }

        /// <summary>
        /// Retrieves the dimensions of the sheet
        /// </summary>
        public SectionSizeProperties Size
        {
            get
            {
                Autodesk.Takeoff.Common.Interfaces.Documents.ISection sectionObj = Element as Autodesk.Takeoff.Common.Interfaces.Documents.ISection;
                if (sectionObj != null)
                {
                    return sectionObj.Size;
                }
                return SectionSizeProperties.NANSize;
            }
        }

        /// <summary>
        /// Retrieves the last modified date
        /// </summary>
        public DateTime DateModified
        {
            get
            {
                // With no element, the current time is returned, so two reads on an empty node can
                // differ.
                if (Element != null)
                {
                    return Element.DateModified;
                }
                return System.DateTime.Now;
            }
            set
            {
                // The assigned value is ignored: setting only asks the element to stamp its own
                // modified date.
                if (Element != null)
                {
                    Element.UpdateDateModified();
                }
            }
        }
        /// <summary>
        /// Retrieves the creation date
        /// </summary>
        public DateTime DateCreated
        {
            get
            {
                if (Element != null)
                {
                    return Element.DateCreated;
                }
                return System.DateTime.Now;
            }
        }

        /// <summary>
        /// Retrieves the thumbnail image for this node.  If there is no image, a default will be returned.
        /// </summary>
        public Image Thumbnail
        {
            get
            {
                Autodesk.Takeoff.Common.Interfaces.Documents.ISection sectionObj = Element as Autodesk.Takeoff.Common.Interfaces.Documents.ISection;
                if (sectionObj != null)
                {
                    // A section with a null thumbnail falls through to the same default image as a
                    // node with no section.
                    Image sheetImg = sectionObj.Thumbnail;
                    if (sheetImg != null)
                    {
                        return sheetImg;
                    }
                }
                return Resources.HCB_File_NoImage;
            }
        }

        /// <summary>
        /// Retrieves the Takeoff.Common.Interface.IDocumentElement.SectionType value from the base IDocumentElement object contained by this node
        /// </summary>
        public SectionType SectionType
        {
            get
            {
                if (Element != null)
                {
                    return Element.SectionType;
                }
                // Unknown is returned for nodes without an element, which excludes them from every
                // sheet and section branch in this class.
                return Autodesk.Takeoff.Common.Interfaces.Documents.SectionType.Unknown;
            }
        }

        /// <summary>
        /// Retrieves a string representing the parent location hierarchy of this node
        /// </summary>        
        public string Path
        {
            get
            {
                if (Element != null)
                {
                    return Element.Path;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a custom background color used to draw this node.  By default, this will be Color.Empty
        /// </summary>
        public Color CustomBackColor
        {
            get
            {
                return mCustomBackColor;
            }
            set
            {
                mCustomBackColor = value;
            }
        }

        /// <summary>
        /// Retrieves the treelist that owns this node
        /// </summary>
        public ContentBrowserTreeList OwnerTreeList
        {
            get
            {
                return mOwnerTreeList;
            }
        }

        /// <summary>
        /// Units and scale exist only on ISheetSection elements. For any other element the getters
        /// return an unknown value and the setters do nothing.
        /// </summary>
        public UnitOfMeasurement DrawingUnits
        {
            get
            {
                if (Element is ISheetSection)
                {
                    return ((ISheetSection)Element).DrawingUnit;
                }
                return UnitOfMeasurement.UOMUnknown;
            }
            set
            {
                if (Element is ISheetSection)
                {
                    ((ISheetSection)Element).DrawingUnit = value;
                }
            }
        }

        public UnitOfMeasurement DisplayUnits
        {
            get
            {
                if (Element is ISheetSection)
                {
                    return ((ISheetSection)Element).DisplayUnit;
                }
                return UnitOfMeasurement.UOMUnknown;
            }
            set
            {
                if (Element is ISheetSection)
                {
                    ((ISheetSection)Element).DisplayUnit = value;
                }
            }
        }

        public SectionScaleProperties Scale
        {
            get
            {
                if (Element is ISheetSection)
                {
                    return ((ISheetSection)Element).Scale;
                }
                return SectionScaleProperties.NaN;
            }
            set
            {
                if (Element is ISheetSection)
                {
                    ((ISheetSection)Element).Scale = value;
                }
            }
        }

        /// <summary>
        /// True when every ancestor is expanded, which means the node is reachable by scrolling. A
        /// top-level node has no parent and reports true.
        /// </summary>
        public bool ParentExpanded
        {
            get
            {
                TreeListNode node = this.ParentNode;
                while (node != null)
                {
                    if (node.Expanded == false)
                    {
                        return false;
                    }
                    node = node.ParentNode;
                }
                return true;
            }
        }
        /// <summary>
        /// This property is to support the Scale binding on the column.  This will pass a string to the grid and not the actual property from this class
        /// </summary>
        public string ScaleValue
        {
            // The scale is formatted with FootFT as the unit argument. A node that is not a sheet
            // section formats SectionScaleProperties.NaN.
            get
            {
                return this.Scale.ToString(Autodesk.Takeoff.Utilities.UOM.UnitOfMeasurement.FootFT);
            }
        }
        public string Href
        {
            get
            {
                Autodesk.Takeoff.Common.Interfaces.Documents.ISection sectionObj = Element as Autodesk.Takeoff.Common.Interfaces.Documents.ISection;
                if (sectionObj != null)
                {
                    return sectionObj.Href;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// The getter reads the count from the section, not from mTakeoffCount.
        /// </summary>
        public int TakeoffCount
        {
            get
            {
                Autodesk.Takeoff.Common.Interfaces.Documents.ISection sectionObj = Element as Autodesk.Takeoff.Common.Interfaces.Documents.ISection;
                if (sectionObj != null)
                {
                    return sectionObj.TakeoffCount;
                }
                return 0;
            }
            set
            {
                // For elements that are not ISection, the setter does nothing, and neither the
                // cache nor the cell changes.
                Autodesk.Takeoff.Common.Interfaces.Documents.ISection sectionObj = Element as Autodesk.Takeoff.Common.Interfaces.Documents.ISection;
                if (sectionObj != null)
                {
                    sectionObj.TakeoffCount = value;
                    mTakeoffCount = value;

                    // The count is written to the cell as text with group separators for the
                    // current culture, so 1234 becomes "1,234" under en-US.
                    this.SetValue(ContentBrowserColumns.TakeoffFieldName, mTakeoffCount.ToString("N0",
                                       System.Globalization.CultureInfo.CurrentCulture));
                }
            }
        }

        #endregion

        #region Private_Properties

        /// <summary>
        /// All element-backed properties depend on Tag holding an IDocumentElement. Any other Tag
        /// content makes this null and triggers their fallbacks.
        /// </summary>
        private Autodesk.Takeoff.Common.Interfaces.Documents.IDocumentElement Element
        {
            get
            {
                return Tag as Autodesk.Takeoff.Common.Interfaces.Documents.IDocumentElement;
            }
        }
        #endregion

        #region Event_Handlers

        /// <summary>
        /// Row cell has been edited, we need to make updates accordingly
        /// </summary>
        private void TreeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            TreeListNode node = e.Node;
            TreeListColumn col = e.Column;

            // The handler receives changes for every node in the tree list, so it acts only when
            // the edited node is this one. Its boolean result is discarded.
            if (node == this)
            {
                this.SetInternalValue(col.FieldName, e.Value);
            }
        }

        /// <summary>
        /// Set the value to a column.  This overridden method wires up the translation of the
        /// date modified string to update the UI in the proper locale
        /// </summary>
        public override void SetValue(object columnID, object val)
        {
            // The identifier is resolved first so that an int, a column or a name can all be
            // matched against the date field.
            string fieldName = this.convertIdToFieldName(columnID);
            // Only string values survive this cast, so callers in this class pre-format numbers,
            // units and scale as strings before calling.
            string str = val as string;
            if (fieldName == ContentBrowserColumns.DateModifiedFieldName)
            {
                // Only the modified-date column is rewritten into the local date format before
                // storage. Every other column stores the string as given.
                str = DateTimeUtility.TranslateDateToLocal(str);
            }
            base.SetValue(columnID, str);
        }

        /// <summary>
        /// Overridden, public, GetValue used to get the value of the cell from the underlying data source
        /// </summary>
        public override object GetValue(object columnID)
        {
            return base.GetValue(columnID);
        }

        /// <summary>
        /// Indexer writes go through SetValue, so they get the same date localization as direct
        /// calls.
        /// </summary>
        public override object this[object columnID]
        {
            set
            {
                this.SetValue(columnID, value);
            }
        }
        #endregion

        #region Private_Member_Variables

        /// <summary>
        /// Gets or sets the Legend member value.
        /// </summary>
        public bool Legend
        {
            // Plain flag with no effect inside this class.
            get { return mLegend; }
            set { mLegend = value; }
        }

        public bool Visited
        {
            get { return mVisited; }
            set { mVisited = value; }
        }

        #endregion
    }
}
