/*
 * Reads and writes a takeoff project as XML, and opens a saved one as the current project.
 * OpenProject first parses the whole file into a new project: the root's Setting elements, the
 * ProjectSettings element, the nested document tree and the Summary entity tree. It then resolves
 * object assignments by item number, once every entity exists. Only after that does it close the
 * open project, install the new one, raise the load and replace events, activate the saved sheet
 * and record the file in the recent list. Writers and readers use the same element and attribute
 * names, keep numbers through Text and Number in the invariant culture, dates in the round-trip
 * format and enums by member name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// The project file: the XML that SaveProject writes and OpenProject reads back. It holds the named settings,
    /// the layouts and filters the parts keep in the project, the document tree and the takeoff tree.
    /// </summary>
    public partial class TakeoffInstance
    {
        /// <summary>How many files the recent-files list keeps.</summary>
        private const int RecentFileCount = 10;

        /// <summary>
        /// Closes the open project and opens the one saved in the file: raises Loading, Loaded, OnDataReplace and
        /// SectionsReplace, then activates the sheet that was active when it was saved and shows the entities anew
        /// under the workbook filter read. Null, with the open project left open, when the file is not a project
        /// that can be read.
        /// </summary>
        public TakeoffProject OpenProject(string filePath)
        {
            // Declared outside the try so the parsed project and the saved active identifier reach
            // the switch-over below, which runs only when no error was caught.
            TakeoffProject project;
            string activated;
            try
            {
                // A missing or unreadable file throws IOException or UnauthorizedAccessException
                // here, and malformed XML throws XmlException; the catches below turn each of
                // these into a null result.
                XmlDocument document = new XmlDocument();
                document.Load(filePath);
                XmlElement root = document.DocumentElement;
                // A well-formed XML file with any other root element is not a project, so null is
                // returned before anything is built and the open project stays.
                if (root.Name != "TakeoffProject")
                {
                    return null;
                }
                // Metric defaults to false when the attribute is absent; a missing Currency reads
                // as an empty string, since GetAttribute returns an empty string rather than null
                // for an absent attribute.
                project = new TakeoffProject(this, filePath, Flag(root, "Metric", false), root.GetAttribute("Currency"));
                project.Password = root.GetAttribute("Password");
                // Only direct Setting children of the root are read, and each name and value pair
                // is added to the project settings in file order.
                foreach (XmlElement setting in root.SelectNodes("Setting"))
                {
                    project.ProjectSettings.AddProjectSetting(setting.GetAttribute("Name"), setting.GetAttribute("Value"), true);
                }
                // A file without a ProjectSettings element leaves the settings as the new project
                // created them, because ReadProjectSettings returns at once on null.
                ReadProjectSettings(root["ProjectSettings"], project.ProjectSettings);
                XmlElement documents = root["Documents"];
                // The active identifier is taken before the tree is read and is looked up only
                // after the new project is installed.
                activated = documents != null ? documents.GetAttribute("Activated") : string.Empty;
                // A null folder puts the top-level elements at the root of the document manager.
                ReadDocuments(documents, project.DocumentManager, null);
                TakeoffEntityProcessor processor = project.EntityProcessor;
                // Objects whose AssignedFrom names an item number are collected here instead of
                // being assigned at once, because that item can come later in the Summary tree
                // than the object and would not yet be known to the processor.
                List<KeyValuePair<TakeoffObject, int>> assigned = new List<KeyValuePair<TakeoffObject, int>>();
                XmlElement summary = root["Summary"];
                if (summary != null)
                {
                    // Without a Summary element the project opens with an empty takeoff tree under
                    // the root entity.
                    ReadChildren(summary, (TakeoffEntity)processor.RootEntity, processor, assigned);
                }
                // Runs after the whole tree is loaded, so every item number in the list can be
                // looked up. For example, an object read with AssignedFrom="42" is paired with 42,
                // and here it is handed to LoadAssignment with entity 42.
                foreach (KeyValuePair<TakeoffObject, int> pair in assigned)
                {
                    processor.LoadAssignment(pair.Key, (TakeoffItem)processor.GetTakeoffEntity(pair.Value));
                }
            }
            catch (IOException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
            catch (XmlException)
            {
                return null;
            }
            catch (FormatException)
            {
                // A malformed or absent attribute ends here through the Int, Number and Date
                // helpers, and through Flag when the text is present but not a boolean; an absent
                // attribute reads as an empty string, which int.Parse, double.Parse and
                // DateTime.Parse reject.
                return null;
            }
            catch (ArgumentException)
            {
                // Enum.Parse throws ArgumentException for a Type, Kind, UOM or ScaleStyle name the
                // enum does not have, and for an absent attribute.
                return null;
            }
            // The old project is closed only now, after the new one parsed without error, so a
            // failed open leaves whatever project was open in place.
            CloseProject();
            Project = project;
            Core.Projects.RaiseLoading(Project);
            // State and the dirty flag are set before Loaded so the handlers start from a project
            // in its normal, unmodified state.
            Project.State = TakeoffProjectState.Normal;
            Project.IsDirty = false;
            // The parts build their views on Loaded, under the sheet the project shows.
            IDocumentElement active = Project.DocumentManager.Find(activated);
            // When the saved identifier matches nothing, or names an element that is not an
            // ISection such as a folder, the current sheet reference is cleared to an empty
            // string.
            Core.Editor.CurrentSectionHref = active is ISection ? ((ISection)active).Href : string.Empty;
            Core.Projects.RaiseLoaded(Project, false);
            Core.Events.RaiseDataReplace(new DataReplaceEventArgs(Project.EntityProcessor.RootEntity));
            Core.Documents.RaiseSectionsReplace(Project.DocumentManager.Elements);
            // Activation comes after the replace events, and nothing is activated when the saved
            // identifier matched no element.
            if (active != null)
            {
                Project.DocumentManager.Activate(active);
            }
            // Which entities the sheets show depends on the workbook filter, which the parts have read now, and the active sheet.
            Project.EntityProcessor.ShowAnew();
            // Cleared a second time so that changes made by the event handlers, by activation or
            // by ShowAnew do not mark the freshly opened project as unsaved.
            Project.IsDirty = false;
            // The file enters the recent list only after a successful open.
            AddRecentFile(filePath);
            return Project;
        }

        /// <summary>Puts the file at the top of the recent-files list and shows the list in the File menu.</summary>
        private void AddRecentFile(string filePath)
        {
            ArrayList files = Settings.RecentFileList;
            // Walks backwards so RemoveAt does not shift entries that are still to be checked.
            // Every earlier copy of the path is removed, compared without regard to case, so
            // Plan.xml and PLAN.XML count as one file. Entries that are not strings compare as
            // null and are kept.
            for (int i = files.Count - 1; i >= 0; i--)
            {
                if (string.Equals(files[i] as string, filePath, StringComparison.OrdinalIgnoreCase))
                {
                    files.RemoveAt(i);
                }
            }
            files.Insert(0, filePath);
            // With ten entries and a new path, the list grows to eleven and RemoveRange(10, 1)
            // drops the oldest. Reopening a listed file removes its old entry first, so the count
            // stays at ten and nothing is dropped.
            if (files.Count > RecentFileCount)
            {
                files.RemoveRange(RecentFileCount, files.Count - RecentFileCount);
            }
            // Without the main form the list is still updated, only not shown.
            if (mTakeoffForm != null)
            {
                mTakeoffForm.SetRecentFileList(files);
            }
        }

        #region Writing

        /// <summary>The layouts and filters that the parts keep in the project, and the default drawing unit.</summary>
        private static void WriteProjectSettings(XmlWriter writer, TakeoffProjectSettings settings)
        {
            writer.WriteStartElement("ProjectSettings");
            // Bools and enums are written with ToString, which gives True or False and enum member
            // names; these are the forms that Flag and Unit read back.
            writer.WriteAttributeString("DrawingUnitsDefault", settings.DrawingUnitsDefaultCheckBoxChecked.ToString());
            writer.WriteAttributeString("DrawingUnitBinding", settings.DrawingUnitCheckBoxBinding.ToString());
            writer.WriteAttributeString("DefaultDrawingUnit", settings.DefaultUnitOfDrawingUnit.ToString());
            // All three column lists share the Column element and are told apart by the List
            // attribute, which ReadProjectSettings uses to sort them back into the same three
            // lists.
            WriteColumns(writer, "TakeoffList", settings.TLPColumnInfoList);
            WriteColumns(writer, "WorkbookDetail", settings.WbDetailColumnList);
            WriteColumns(writer, "WorkbookSummary", settings.WbSummaryColumnList);
            // Each tab order entry becomes one Tab element with Group and Index, from which the
            // reader rebuilds the dictionary.
            foreach (KeyValuePair<int, int> tab in settings.GetWbTabOrderDictionary(null))
            {
                writer.WriteStartElement("Tab");
                writer.WriteAttributeString("Group", tab.Key.ToString());
                writer.WriteAttributeString("Index", tab.Value.ToString());
                writer.WriteEndElement();
            }
            foreach (CustomFilter filter in settings.CustomFilterList)
            {
                writer.WriteStartElement("CustomFilter");
                writer.WriteAttributeString("Filter", filter.Filter.ToString());
                // Null texts are written as empty strings, so after a round trip Words and Mapping
                // are empty rather than null.
                writer.WriteAttributeString("Words", filter.Words ?? string.Empty);
                writer.WriteAttributeString("SearchType", filter.SearchType.ToString());
                writer.WriteAttributeString("DateModified", filter.DateModified.ToString());
                writer.WriteAttributeString("Mapping", filter.Mapping ?? string.Empty);
                writer.WriteAttributeString("ObjectType", filter.ObjectType.ToString());
                writer.WriteAttributeString("Index", filter.CboBoxSelectedIndex.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes one Column element per column, in the list's order. The band attributes appear
        /// only for a column with a parent, and their presence is what makes the reader create a
        /// parent again. Null names and captions are written as empty strings.
        /// </summary>
        private static void WriteColumns(XmlWriter writer, string list, IEnumerable<ColumnInfo> columns)
        {
            foreach (ColumnInfo column in columns)
            {
                writer.WriteStartElement("Column");
                writer.WriteAttributeString("List", list);
                writer.WriteAttributeString("Index", column.Index.ToString());
                writer.WriteAttributeString("Name", column.Name ?? string.Empty);
                writer.WriteAttributeString("Caption", column.Caption ?? string.Empty);
                writer.WriteAttributeString("EntityID", column.EntityID.ToString());
                writer.WriteAttributeString("VisibleIndex", column.VisibleIndex.ToString());
                writer.WriteAttributeString("Width", column.Width.ToString());
                if (column.Parent != null)
                {
                    writer.WriteAttributeString("BandName", column.Parent.Name ?? string.Empty);
                    writer.WriteAttributeString("BandCaption", column.Parent.Caption ?? string.Empty);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>The document tree, with the element that is active.</summary>
        private void WriteDocuments(XmlWriter writer, DocumentManager documents)
        {
            writer.WriteStartElement("Documents");
            // When there is no active section, or the active one is not a DocumentElement,
            // Activated is written empty. Otherwise it holds the Identifier that OpenProject later
            // passes to Find.
            DocumentElement active = documents.ActivatedSection as DocumentElement;
            writer.WriteAttributeString("Activated", active != null ? active.Identifier : string.Empty);
            WriteElements(writer, documents.Elements);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the elements depth first and nests each folder's children inside its own element,
        /// so ReadDocuments can rebuild the tree by recursing on the same element. Every element
        /// that is not a Section is written as Folder. Sections carry file, author, size and
        /// legend, and sheet sections add units and scale.
        /// </summary>
        private void WriteElements(XmlWriter writer, IEnumerable<IDocumentElement> elements)
        {
            foreach (DocumentElement element in elements)
            {
                Section section = element as Section;
                SheetSection sheet = element as SheetSection;
                writer.WriteStartElement(section != null ? "Section" : "Folder");
                writer.WriteAttributeString("Identifier", element.Identifier);
                writer.WriteAttributeString("Title", element.Title);
                writer.WriteAttributeString("Type", element.SectionType.ToString());
                writer.WriteAttributeString("Description", element.Description);
                // The o format keeps the full date, time and kind, and Date reads it back with
                // RoundtripKind, so a UTC time returns as UTC and a local one as local.
                writer.WriteAttributeString("Created", element.DateCreated.ToString("o", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Modified", element.DateModified.ToString("o", CultureInfo.InvariantCulture));
                if (section != null)
                {
                    writer.WriteAttributeString("File", section.FilePath);
                    writer.WriteAttributeString("Author", section.Author);
                    writer.WriteAttributeString("Width", Text(section.Size.Width));
                    writer.WriteAttributeString("Height", Text(section.Size.Height));
                    // Legend visibility is fetched from the legends component by section Href;
                    // ReadDocuments sets it back the same way.
                    writer.WriteAttributeString("Legend", Core.Legends.GetLegendVisibility(section.Href).ToString());
                }
                if (sheet != null)
                {
                    writer.WriteAttributeString("DrawingUnit", sheet.DrawingUnit.ToString());
                    writer.WriteAttributeString("DisplayUnit", sheet.DisplayUnit.ToString());
                    writer.WriteAttributeString("OnPageScale", Text(sheet.Scale.OnPageScale));
                    writer.WriteAttributeString("ActualScale", Text(sheet.Scale.ActualScale));
                    writer.WriteAttributeString("ScaleStyle", sheet.Scale.ScaleStyle.ToString());
                }
                IFolder folder = element as IFolder;
                if (folder != null)
                {
                    WriteElements(writer, folder.Children);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// The quantities, the measured values that are not the defaults, the costs and time of an item, the
        /// drawing properties of an object and the fields of the entity.
        /// </summary>
        private static void WriteValues(XmlWriter writer, TakeoffEntity entity)
        {
            // Quantity1 and Quantity2 are written with Index 1 and 2; the reader fills Quantity1
            // only for Index 1 and fills Quantity2 for any other value.
            Quantity[] quantities = { (Quantity)entity.Quantity1, (Quantity)entity.Quantity2 };
            for (int i = 0; i < quantities.Length; i++)
            {
                writer.WriteStartElement("Quantity");
                writer.WriteAttributeString("Index", (i + 1).ToString());
                writer.WriteAttributeString("Default", quantities[i].DefaultFormula);
                // Override is written only when overridden, and its absence makes ReadState set
                // the formula to null.
                if (quantities[i].IsOverridden)
                {
                    writer.WriteAttributeString("Override", quantities[i].OverrideFormula);
                }
                writer.WriteAttributeString("UOM", quantities[i].UOM.ToString());
                writer.WriteEndElement();
            }
            // Every member of TakeoffValueType is checked. A value is skipped when it is null, or
            // when it measures 0, is not overridden and has the processor's default unit for its
            // type. An unmeasured value in the default unit writes nothing, while the same value
            // in another unit is written so that its unit survives.
            foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
            {
                DimensionValue value = (DimensionValue)entity.GetValue(type);
                if (value != null && (value.Measured != 0 || value.IsOverridden || value.UOM != entity.Processor.DefaultUnit(type.ToString())))
                {
                    writer.WriteStartElement("Value");
                    writer.WriteAttributeString("Type", type.ToString());
                    writer.WriteAttributeString("Measured", Text(value.Measured));
                    if (value.IsOverridden)
                    {
                        writer.WriteAttributeString("Override", Text(value.OverrideValue));
                    }
                    writer.WriteAttributeString("UOM", value.UOM.ToString());
                    writer.WriteEndElement();
                }
            }
            TakeoffItem item = entity as TakeoffItem;
            if (item != null)
            {
                // The array order fixes the loop indices: 0 to 3 are the four costs and 4 is the
                // time, cast to Cost so the same members serve all five.
                ICost[] costs = { item.MaterialCost, item.LaborCost, item.SubcontractorCost, item.EquipmentCost, (Cost)item.Time };
                for (int i = 0; i < costs.Length; i++)
                {
                    // Index 4 is written as Time with no Kind and with the time's unit. Indices 0
                    // to 3 become Cost elements whose Kind is the CostType numbered i + 1, so i =
                    // 2 writes (CostType)3. ReadState maps Kind back by name and treats Time as
                    // CostType.None.
                    writer.WriteStartElement(i < 4 ? "Cost" : "Time");
                    if (i < 4)
                    {
                        writer.WriteAttributeString("Kind", ((CostType)(i + 1)).ToString());
                    }
                    writer.WriteAttributeString("Unit", Text(costs[i].UnitCost));
                    writer.WriteAttributeString("Quantity", costs[i].QuantityType.ToString());
                    if (costs[i].IsOverridden)
                    {
                        writer.WriteAttributeString("Override", Text(costs[i].OverrideValue));
                    }
                    if (i == 4)
                    {
                        writer.WriteAttributeString("UOM", item.Time.UOM.ToString());
                    }
                    writer.WriteEndElement();
                }
            }
            TakeoffObject obj = entity as TakeoffObject;
            if (obj != null)
            {
                // Each property keeps its original native value, its type and, when overridden,
                // the override as separate attributes, so the reader can rebuild the property and
                // apply the override again.
                foreach (InstanceDwfProperty property in obj.AllProperties)
                {
                    writer.WriteStartElement("Property");
                    writer.WriteAttributeString("Name", property.Name);
                    writer.WriteAttributeString("Value", property.OriginalNativeValue);
                    writer.WriteAttributeString("Type", property.NativeDataType);
                    if (property.IsOverridden)
                    {
                        writer.WriteAttributeString("Override", property.OverrideNativeValue);
                    }
                    writer.WriteEndElement();
                }
            }
            foreach (KeyValuePair<string, string> field in entity.Fields)
            {
                writer.WriteStartElement("Field");
                writer.WriteAttributeString("Name", field.Key);
                writer.WriteAttributeString("Value", field.Value);
                writer.WriteEndElement();
            }
        }

        /// <summary>A number as the file keeps it: invariant, exact.</summary>
        private static string Text(double value)
        {
            // R is the round-trip format, whose text parses back to the same double. The invariant
            // culture keeps a point as the decimal separator, so 1234.5 is written as 1234.5 even
            // where the local culture would write 1234,5.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Reading

        /// <summary>
        /// Replaces the three column lists, the tab order and the custom filters with what the
        /// element holds, so a list that has no entries in the file becomes empty. Returns without
        /// changing anything when the element is null.
        /// </summary>
        private static void ReadProjectSettings(XmlElement element, TakeoffProjectSettings settings)
        {
            if (element == null)
            {
                return;
            }
            settings.DrawingUnitsDefaultCheckBoxChecked = Flag(element, "DrawingUnitsDefault", false);
            settings.DrawingUnitCheckBoxBinding = Flag(element, "DrawingUnitBinding", false);
            settings.DefaultUnitOfDrawingUnit = Unit(element, "DefaultDrawingUnit");
            Dictionary<string, List<ColumnInfo>> lists = new Dictionary<string, List<ColumnInfo>>();
            // The three lists are created up front, so a list with no Column elements is still
            // assigned, as an empty list.
            foreach (string list in new string[] { "TakeoffList", "WorkbookDetail", "WorkbookSummary" })
            {
                lists[list] = new List<ColumnInfo>();
            }
            foreach (XmlElement column in element.SelectNodes("Column"))
            {
                ColumnInfo info = new ColumnInfo(Int(column, "Index"), column.GetAttribute("Name"), Int(column, "EntityID"), Int(column, "VisibleIndex"), Int(column, "Width"));
                info.Caption = column.GetAttribute("Caption");
                if (column.HasAttribute("BandName"))
                {
                    info.Parent = new ColumnInfo();
                    info.Parent.Name = column.GetAttribute("BandName");
                    info.Parent.Caption = column.GetAttribute("BandCaption");
                }
                lists[column.GetAttribute("List")].Add(info);
            }
            settings.TLPColumnInfoList = lists["TakeoffList"];
            settings.WbDetailColumnList = lists["WorkbookDetail"];
            settings.WbSummaryColumnList = lists["WorkbookSummary"];
            Dictionary<int, int> tabs = new Dictionary<int, int>();
            // A repeated Group keeps the Index of its last Tab element.
            foreach (XmlElement tab in element.SelectNodes("Tab"))
            {
                tabs[Int(tab, "Group")] = Int(tab, "Index");
            }
            settings.WbTabOrderDictionary = tabs;
            List<CustomFilter> filters = new List<CustomFilter>();
            foreach (XmlElement filter in element.SelectNodes("CustomFilter"))
            {
                CustomFilter custom = new CustomFilter();
                custom.Filter = Int(filter, "Filter");
                custom.Words = filter.GetAttribute("Words");
                custom.SearchType = Int(filter, "SearchType");
                custom.DateModified = Int(filter, "DateModified");
                custom.Mapping = filter.GetAttribute("Mapping");
                custom.ObjectType = Int(filter, "ObjectType");
                custom.CboBoxSelectedIndex = Int(filter, "Index");
                filters.Add(custom);
            }
            settings.CustomFilterList = filters;
        }

        /// <summary>
        /// Rebuilds the document tree from the element's children in file order. A Folder element
        /// becomes a folder, the Sheet and Raster types become a SheetSection, and any other type
        /// becomes a plain Section. The folder argument is the parent, and it is null at the top
        /// level.
        /// </summary>
        private void ReadDocuments(XmlElement element, DocumentManager documents, IFolder folder)
        {
            if (element == null)
            {
                return;
            }
            foreach (XmlElement child in element.SelectNodes("*"))
            {
                string title = child.GetAttribute("Title");
                // Type is parsed for folders as well, so every child, folder or not, needs a valid
                // SectionType name.
                SectionType type = (SectionType)Enum.Parse(typeof(SectionType), child.GetAttribute("Type"));
                DocumentElement loaded;
                if (child.Name == "Folder")
                {
                    loaded = new DocumentFolder(documents, title);
                }
                else if (type == SectionType.Sheet || type == SectionType.Raster)
                {
                    SheetSection sheet = new SheetSection(documents, title, type, child.GetAttribute("File"));
                    sheet.Load(Unit(child, "DrawingUnit"), Unit(child, "DisplayUnit"), new SectionScaleProperties(Number(child, "OnPageScale"),
                        Number(child, "ActualScale"), (ScaleStyle)Enum.Parse(typeof(ScaleStyle), child.GetAttribute("ScaleStyle"))));
                    loaded = sheet;
                }
                else
                {
                    loaded = new Section(documents, title, type, child.GetAttribute("File"));
                }
                // Author and size apply to anything that is a Section, whichever branch built it.
                Section section = loaded as Section;
                if (section != null)
                {
                    section.Author = child.GetAttribute("Author");
                    section.Size = new SectionSizeProperties(Number(child, "Width"), Number(child, "Height"));
                }
                loaded.Load(child.GetAttribute("Identifier"), child.GetAttribute("Description"), Date(child, "Created"), Date(child, "Modified"));
                if (section != null)
                {
                    // A missing Legend attribute reads as visible.
                    Core.Legends.SetLegendVisibility(new List<string> { section.Href }, Flag(child, "Legend", true));
                }
                // The element joins its folder before its own children are read, so the recursive
                // call can attach them to it.
                documents.Load(loaded, folder);
                if (loaded is IFolder)
                {
                    ReadDocuments(child, documents, (IFolder)loaded);
                }
            }
        }

        /// <summary>
        /// Reads the entities under the parent's element into the tree: groups, items and their components, and
        /// objects. The objects assigned from another item are listed with that item's number.
        /// </summary>
        private static void ReadChildren(XmlElement element, TakeoffEntity parent, TakeoffEntityProcessor processor, List<KeyValuePair<TakeoffObject, int>> assigned)
        {
            foreach (XmlElement child in element.SelectNodes("*"))
            {
                // These children hold the entity's own data, which ReadState reads; every other
                // child element is a nested entity.
                if (child.Name == "Quantity" || child.Name == "Value" || child.Name == "Cost" || child.Name == "Time" || child.Name == "Property" || child.Name == "Field")
                {
                    continue;
                }
                int id = Int(child, "ID");
                string name = child.GetAttribute("Name");
                // For an element that is neither Category nor Component, the parent decides what
                // it becomes: an object when the parent is an item, otherwise an item built from
                // its Kind and Color.
                TakeoffItem item = parent as TakeoffItem;
                TakeoffEntity entity;
                if (child.Name == "Category")
                {
                    entity = new TakeoffGroup(processor, id, name);
                }
                else if (child.Name == "Component")
                {
                    TakeoffComponent component = new TakeoffComponent(processor, id, name, item);
                    component.ItemID = Int(child, "Item");
                    entity = component;
                }
                else if (item != null)
                {
                    TakeoffObject obj = TakeoffKinds.NewObject(processor, id, name, item, child.GetAttribute("Section"));
                    obj.Complexity = Number(child, "Complexity");
                    obj.MapArea = child.GetAttribute("MapArea");
                    obj.MapLength = child.GetAttribute("MapLength");
                    obj.MapVolume = child.GetAttribute("MapVolume");
                    obj.MapHeight = child.GetAttribute("MapHeight");
                    obj.MapThickness = child.GetAttribute("MapThickness");
                    // An empty or absent AssignedFrom means the object is not assigned. Otherwise
                    // the pair waits in the list until OpenProject resolves it after the whole
                    // tree has been read.
                    if (child.GetAttribute("AssignedFrom").Length > 0)
                    {
                        assigned.Add(new KeyValuePair<TakeoffObject, int>(obj, Int(child, "AssignedFrom")));
                    }
                    entity = obj;
                }
                else
                {
                    TakeoffEntityType kind = (TakeoffEntityType)Enum.Parse(typeof(TakeoffEntityType), child.GetAttribute("Kind"));
                    // Color holds the 32-bit ARGB value as an int, which is the form
                    // Color.FromArgb takes.
                    entity = TakeoffKinds.NewItem(kind, processor, id, name, string.Empty, string.Empty, Color.FromArgb(Int(child, "Color")));
                }
                // State is applied before Load hands the entity to the processor, and the children
                // are read afterwards, so each child is loaded under a parent the processor
                // already has.
                ReadState(child, entity);
                processor.Load(entity, parent);
                ReadChildren(child, entity, processor, assigned);
            }
        }

        /// <summary>The texts, flags, quantities, values, costs, time, properties and fields of the entity.</summary>
        private static void ReadState(XmlElement element, TakeoffEntity entity)
        {
            // Absent texts become empty strings. Flags default to false except Visible, which
            // defaults to true. Modified has no default, since Date needs the attribute to be
            // present.
            entity.WBS = element.GetAttribute("WBS");
            entity.Remarks = element.GetAttribute("Remarks");
            entity.Locked = Flag(element, "Locked", false);
            entity.Visible = Flag(element, "Visible", true);
            entity.FromTemplate = Flag(element, "FromTemplate", false);
            entity.IsAutoTakeoff = Flag(element, "AutoTakeoff", false);
            entity.LastModifiedTime = new LastModifiedTime(Date(element, "Modified"));
            TakeoffItem item = entity as TakeoffItem;
            if (item != null)
            {
                item.EmptyByAssignment = Flag(element, "EmptyByAssignment", false);
                item.IsModelTakeoff = Flag(element, "ModelTakeoff", false);
            }
            foreach (XmlElement child in element.SelectNodes("*"))
            {
                switch (child.Name)
                {
                    case "Quantity":
                        // Any Index other than 1 fills Quantity2.
                        Quantity quantity = (Quantity)(child.GetAttribute("Index") == "1" ? entity.Quantity1 : entity.Quantity2);
                        quantity.DefaultFormula = child.GetAttribute("Default");
                        quantity.OverrideFormula = child.HasAttribute("Override") ? child.GetAttribute("Override") : null;
                        quantity.UOM = Unit(child, "UOM");
                        break;
                    case "Value":
                        DimensionValue value = entity.Dimension((TakeoffValueType)Enum.Parse(typeof(TakeoffValueType), child.GetAttribute("Type")));
                        value.Measured = Number(child, "Measured");
                        // An absent Override sets the override to null; a present one is parsed as
                        // a number.
                        value.Override = child.HasAttribute("Override") ? (double?)Number(child, "Override") : null;
                        value.UOM = Unit(child, "UOM");
                        break;
                    case "Cost":
                    case "Time":
                        // Time carries no Kind and maps to CostType.None, which falls through the
                        // chain to item.Time; any kind other than the four named costs also lands
                        // on item.Time.
                        CostType kind = child.Name == "Time" ? CostType.None : (CostType)Enum.Parse(typeof(CostType), child.GetAttribute("Kind"));
                        object cost = kind == CostType.Material ? item.MaterialCost : kind == CostType.Labor ? item.LaborCost
                            : kind == CostType.Subcontractor ? item.SubcontractorCost : kind == CostType.Equipment ? item.EquipmentCost : (object)item.Time;
                        ReadCost(child, (Cost)cost);
                        // Only Time elements are written with a UOM, so only they set the time's
                        // unit.
                        if (child.HasAttribute("UOM"))
                        {
                            item.Time.UOM = Unit(child, "UOM");
                        }
                        break;
                    case "Property":
                        // Properties are added to the object's list rather than matched by name,
                        // so each Property element adds one entry.
                        InstanceDwfProperty property = new InstanceDwfProperty(child.GetAttribute("Name"), child.GetAttribute("Value"), child.GetAttribute("Type"));
                        property.OverrideNativeValue = child.HasAttribute("Override") ? child.GetAttribute("Override") : null;
                        ((TakeoffObject)entity).AllProperties.Add(property);
                        break;
                    case "Field":
                        entity.Fields[child.GetAttribute("Name")] = child.GetAttribute("Value");
                        break;
                }
            }
        }

        private static void ReadCost(XmlElement element, Cost cost)
        {
            // Unit and Quantity must be present. Override is set only when present, and an absent
            // one leaves OverrideValue as it was.
            cost.UnitCost = Number(element, "Unit");
            cost.QuantityType = (TakeoffQuantityType)Enum.Parse(typeof(TakeoffQuantityType), element.GetAttribute("Quantity"));
            if (element.HasAttribute("Override"))
            {
                cost.OverrideValue = Number(element, "Override");
            }
        }

        private static int Int(XmlElement element, string name)
        {
            // An absent attribute reads as an empty string, which int.Parse rejects with
            // FormatException; OpenProject catches that error.
            return int.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture);
        }

        private static double Number(XmlElement element, string name)
        {
            // Parsed in the invariant culture, so it reads the point-separated text that Text
            // writes.
            return double.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture);
        }

        private static bool Flag(XmlElement element, string name, bool missing)
        {
            // The default covers only an absent attribute. bool.Parse accepts True or False in any
            // letter case, so a present attribute with empty or other text throws FormatException.
            return element.HasAttribute(name) ? bool.Parse(element.GetAttribute(name)) : missing;
        }

        private static DateTime Date(XmlElement element, string name)
        {
            // RoundtripKind restores the kind written by the o format, so a time ending in Z comes
            // back as UTC.
            return DateTime.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        private static UnitOfMeasurement Unit(XmlElement element, string name)
        {
            // Parsed by member name, matching the enum ToString the writers use; an unknown or
            // empty name throws ArgumentException.
            return (UnitOfMeasurement)Enum.Parse(typeof(UnitOfMeasurement), element.GetAttribute(name));
        }

        #endregion
    }
}
