/*
 * Runs the plugin importers and exporters behind several File commands. Components gathers the
 * plugins of a kind, and a file dialog whose filter comes from those plugins picks a file; the
 * plugin is then the one whose extension matches that file. Importing calls the importer's
 * Validate, Prepare and Import, and Close whenever an importer was found. It then builds entities
 * in two passes: first groups and items, with items recorded by template id, then components,
 * which refer to items by that id and so need the whole map first. Exporting streams nodes to an
 * exporter: BeginNode, its SendData calls, DataSendComplete, any child nodes, then EndNode, with
 * the root opened by BeginRoot and closed by the caller inside Run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.Utilities.UOM;
using D = Autodesk.Takeoff.Plugin.TakeoffExporterNodeDataItem;
using N = Autodesk.Takeoff.Plugin.TakeoffExporterNodeType;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// The File commands that the plugins do the work of, as their host: templates are read by the importer of
    /// the file's extension into groups and items; templates, reports and the workbook are written by the
    /// exporter of the file's extension, fed from the takeoff tree.
    /// </summary>
    internal static partial class FileCommands
    {
        /// <summary>The plugin components of the type, of the kind T; none when the Plugins folder holds none.</summary>
        private static List<T> Components<T>(TakeoffPluginComponentType type) where T : class
        {
            // Only components that implement T are kept, and a null list from GetPluginComponents
            // counts as empty, so callers always get a list, possibly an empty one.
            List<T> components = new List<T>();
            foreach (ITakeoffPluginComponent component in TakeoffPluginUtilities.GetPluginComponents(type) ?? new List<ITakeoffPluginComponent>())
            {
                if (component is T)
                {
                    components.Add((T)component);
                }
            }
            return components;
        }

        /// <summary>The filter of a file dialog for the file types of the components, each as its description and extension.</summary>
        private static string Filter(IEnumerable<KeyValuePair<string, string>> types)
        {
            List<string> filters = new List<string>();
            foreach (KeyValuePair<string, string> type in types)
            {
                // Each type adds a description entry and its pattern, e.g. ("Template", ".tpl")
                // gives "Template (*.tpl)|*.tpl", so the extension is expected to carry its
                // leading dot.
                filters.Add(string.Format("{0} (*{1})|*{1}", type.Key, type.Value));
            }
            // Joining with "|" keeps the dialog's alternating description|pattern layout, e.g. two
            // types give four parts.
            return string.Join("|", filters.ToArray());
        }

        /// <summary>Whether the file has the extension.</summary>
        private static bool HasExtension(string file, string extension)
        {
            // Path.GetExtension returns the extension with its dot, so a plugin's FileExtension
            // matches only if it has the dot too; case is ignored, so "A.TPL" matches ".tpl".
            return string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase);
        }

        #region Template import

        /// <summary>
        /// Imports the template file the user chooses with the importer of its extension: Validate, Prepare and
        /// Import make a template tree, which becomes catalog groups and items at the top of the takeoff tree.
        /// A file that the importer does not validate is refused with the importer's message. Undoing removes them.
        /// </summary>
        private static UndoableCommand ImportTemplate(TakeoffInstance instance)
        {
            TakeoffProject project = instance.Project;
            List<ITakeoffPluginImporter> importers = Components<ITakeoffPluginImporter>(TakeoffPluginComponentType.TemplateImporter);
            // One combined pattern of every importer, e.g. ".a" and ".b" give "*.a;*.b", forms the
            // first dialog entry, ahead of each importer's own entry.
            string all = string.Join(";", importers.ConvertAll(i => "*" + i.FileExtension).ToArray());
            string file = ChooseFile(instance, CommandIdentifiers.CMD_ADDTEMPLATE, new OpenFileDialog(),
                "Templates (" + all + ")|" + all + "|" + Filter(importers.ConvertAll(i => new KeyValuePair<string, string>(i.FileDescription, i.FileExtension))));
            // No chosen file ends the command with null and no template read.
            if (file == null)
            {
                return null;
            }
            // The importer is picked by the chosen file's extension; when none matches it stays
            // null and the try block reports the file as invalid data.
            ITakeoffPluginImporter importer = importers.Find(i => HasExtension(file, i.FileExtension));
            TakeoffTemplateImportRoot root = new TakeoffTemplateImportRoot();
            try
            {
                // A missing importer and a failed validation raise the same InvalidData exception,
                // so both reach the user through the catch below like any other import failure.
                if (importer == null || !importer.Validate(file))
                {
                    throw new TakeoffImportException(TakeoffImportException.eError.InvalidData);
                }
                // Prepare is given the project's metric setting before Import fills the root with
                // the template tree.
                importer.Prepare(file, project.IsMetric);
                importer.Import(file, root);
            }
            catch (Exception e)
            {
                TakeoffImportException import = e as TakeoffImportException;
                // A cancel by the user is the only failure shown without a message; every failure,
                // cancel included, returns null with no entities created.
                if (import == null || import.ErrorValue != TakeoffImportException.eError.UserCanceled)
                {
                    // The importer's own wording of the error is used when there is an importer;
                    // otherwise the exception's message.
                    ErrMsgReporter.ShowExcliamMsgBox(importer != null ? importer.ErrorMessage(e) : e.Message);
                }
                return null;
            }
            finally
            {
                // The finally block runs after success, failure and cancel alike, so a found
                // importer is closed after each attempt.
                if (importer != null)
                {
                    importer.Close();
                }
            }
            TakeoffEntityProcessor processor = project.EntityProcessor;
            Dictionary<string, TakeoffItem> items = new Dictionary<string, TakeoffItem>();
            List<ITakeoffEntity> created = new List<ITakeoffEntity>();
            // First pass: every top-level template entity becomes a group or item, and each item
            // is stored in items under its template id.
            foreach (TakeoffTemplateImportEntity entity in root)
            {
                created.Add(FromTemplate(processor, entity, items));
            }
            // Second pass: components are added only now, because a component may refer to an item
            // anywhere in the template, including one made later in the first pass.
            AddComponents(processor, root, items);
            // The do action restores each top-level entity made here, passing null and
            // int.MaxValue; the undo deletes that same list.
            return new UndoableCommand(() => created.ForEach(entity => processor.Restore(entity, null, int.MaxValue)), () => processor.Delete(created));
        }

        /// <summary>A catalog group or item of the template entity, with what it holds, not yet in the tree; items are listed by their template identifier.</summary>
        private static TakeoffEntity FromTemplate(TakeoffEntityProcessor processor, TakeoffTemplateImportEntity source, Dictionary<string, TakeoffItem> items)
        {
            TakeoffEntity entity;
            TakeoffTemplateImportItem template = source as TakeoffTemplateImportItem;
            if (template == null)
            {
                // Any source that is not an item is treated as a group, made with a fresh id, and
                // its children are built recursively and attached with both Parent and ChildList
                // set.
                entity = new TakeoffGroup(processor, processor.NewID(), source.Name);
                foreach (TakeoffTemplateImportEntity child in (TakeoffTemplateImportGroup)source)
                {
                    TakeoffEntity created = FromTemplate(processor, child, items);
                    created.Parent = entity;
                    entity.ChildList.Add(created);
                }
            }
            else
            {
                // The kind follows the template item's class, checked in order count, area,
                // volume, linear; e.g. an area template item gives AreaItem, and a class of none
                // of these gives Undefined.
                TakeoffEntityType kind = template is TakeoffTemplateImportCountItem ? TakeoffEntityType.CountItem : template is TakeoffTemplateImportAreaItem
                    ? TakeoffEntityType.AreaItem : template is TakeoffTemplateImportVolumeItem ? TakeoffEntityType.VolumeItem
                    : template is TakeoffTemplateImportLinearItem ? TakeoffEntityType.LinearItem : TakeoffEntityType.Undefined;
                // The template's quantity types become formulas through Formula, e.g. "Linear"
                // becomes the name of the Length value type.
                TakeoffItem item = TakeoffKinds.NewItem(kind, processor, processor.NewID(), source.Name, Formula(template.Quantity1Type),
                    Formula(template.Quantity2Type), template.Color);
                // SetUnit reads each quantity's DefaultFormula to decide the unit, so it is called
                // only after NewItem was given the formulas.
                SetUnit((Quantity)item.Quantity1, processor, template.QuantityUOM1);
                SetUnit((Quantity)item.Quantity2, processor, template.QuantityUOM2);
                // Each cost gets its unit cost and the quantity it is counted on from the
                // template's matching index.
                SetCost(item.MaterialCost, template.UnitCost, template.MaterialQuantityIndex);
                SetCost(item.LaborCost, template.LaborCost, template.LaborQuantityIndex);
                SetCost(item.SubcontractorCost, template.SubcontractorCost, template.SubcontractorQuantityIndex);
                SetCost(item.EquipmentCost, template.EquipmentCost, template.EquipmentQuantityIndex);
                // Time is cast to Cost so that it goes through the same SetCost as the four money
                // costs; its unit is set apart on the next line.
                SetCost((Cost)item.Time, template.TimeCost, template.TimeQuantityIndex);
                item.Time.UpdateUOM(template.TimeUom);
                // A null template id is stored under the empty string, and a repeated id replaces
                // the earlier item, so components referring to that id get the last one.
                items[template.Id ?? string.Empty] = item;
                entity = item;
            }
            // Null WBS and remarks become empty strings, and the flag marks the entity as made
            // from a template.
            entity.WBS = source.WBS ?? string.Empty;
            entity.Remarks = source.Remarks ?? string.Empty;
            entity.FromTemplate = true;
            Dictionary<string, TakeoffTemplateImportItemField>.Enumerator fields = source.UserFieldsEnumerator;
            // User fields are copied by key onto the entity's own fields, replacing any of the
            // same key.
            while (fields.MoveNext())
            {
                entity.Fields[fields.Current.Key] = fields.Current.Value.Value;
            }
            return entity;
        }

        /// <summary>
        /// Gives each item of the template its components: each is made of the item it refers to, with that item's
        /// name, colour, costs and time, and the template's formulas and units.
        /// </summary>
        private static void AddComponents(TakeoffEntityProcessor processor, TakeoffTemplateImportGroup group, Dictionary<string, TakeoffItem> items)
        {
            // Walks the template tree in the same way FromTemplate did, recursing into groups, so
            // every item met here has an entry in items.
            foreach (TakeoffTemplateImportEntity entity in group)
            {
                TakeoffTemplateImportItem template = entity as TakeoffTemplateImportItem;
                if (template == null)
                {
                    AddComponents(processor, (TakeoffTemplateImportGroup)entity, items);
                    continue;
                }
                // The owner is looked up with the same null-to-empty key that FromTemplate used to
                // store it.
                TakeoffItem owner = items[template.Id ?? string.Empty];
                List<KeyValuePair<string, TakeoffTemplateImportComponent>>.Enumerator components = template.ComponentsEnumerator;
                while (components.MoveNext())
                {
                    TakeoffTemplateImportComponent source = components.Current.Value;
                    TakeoffItem used;
                    // A component whose ItemId is null or names no item of this template is
                    // skipped without a message.
                    if (source.ItemId == null || !items.TryGetValue(source.ItemId, out used))
                    {
                        continue;
                    }
                    // The component takes the used item's name and is made with its owner; ItemID
                    // records the used item's DatabaseID, which the template export later resolves
                    // back to that item.
                    TakeoffComponent component = new TakeoffComponent(processor, processor.NewID(), used.Name, owner);
                    component.ItemID = used.DatabaseID;
                    component.Color = used.Color;
                    component.FromTemplate = true;
                    // The two arrays list the costs in the same order (material, labor,
                    // subcontractor, equipment, time), so index i pairs each component cost with
                    // the used item's cost of the same kind.
                    ICost[] costs = { component.MaterialCost, component.LaborCost, component.SubcontractorCost, component.EquipmentCost, (Cost)component.Time };
                    ICost[] usedCosts = { used.MaterialCost, used.LaborCost, used.SubcontractorCost, used.EquipmentCost, (Cost)used.Time };
                    for (int i = 0; i < costs.Length; i++)
                    {
                        costs[i].UnitCost = usedCosts[i].UnitCost;
                        costs[i].QuantityType = usedCosts[i].QuantityType;
                    }
                    // The loop copies only unit costs and quantity types, so the time unit is
                    // copied here on its own.
                    component.Time.UOM = used.Time.UOM;
                    Quantity[] quantities = { (Quantity)component.Quantity1, (Quantity)component.Quantity2 };
                    string[] formulas = { source.Formula, source.Formula2 };
                    string[] units = { source.Units, source.Units2 };
                    // Both quantities take the template's formula, or empty for none; the override
                    // is cleared, and the unit is set after the formula because SetUnit reads it.
                    for (int i = 0; i < 2; i++)
                    {
                        quantities[i].DefaultFormula = formulas[i] ?? string.Empty;
                        quantities[i].OverrideFormula = null;
                        SetUnit(quantities[i], processor, units[i]);
                    }
                    owner.ComponentList.Add(component);
                }
            }
        }

        /// <summary>The formula of a quantity of the template's type: the measured value of that kind; none for no type.</summary>
        private static string Formula(string quantityType)
        {
            // A switch on null falls to default, so a missing type gives an empty formula, which
            // SetUnit then turns into no unit; "Area", "Volume" and "Count" pass through
            // unchanged.
            switch (quantityType)
            {
                case "Linear":
                    return TakeoffValueType.Length.ToString();
                case "Area":
                case "Volume":
                case "Count":
                    return quantityType;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gives the quantity the unit the template names; a name the core does not know leaves the default of its
        /// formula, and a quantity without a formula has no unit.
        /// </summary>
        private static void SetUnit(Quantity quantity, TakeoffEntityProcessor processor, string name)
        {
            // E.g. formula "Area" with an unknown name gives the processor's default unit for
            // "Area"; an empty formula gives UOMUnknown whatever the name.
            UnitOfMeasurement unit = UOMStringConverter.ConvertStringToUOM(name);
            quantity.UOM = quantity.DefaultFormula.Length == 0 ? UnitOfMeasurement.UOMUnknown
                : (unit != UnitOfMeasurement.UOMUnknown ? unit : processor.DefaultUnit(quantity.DefaultFormula));
        }

        /// <summary>
        /// Sets the unit cost and maps the template's index to the quantity the cost is counted on:
        /// Quantity1 to One, Quantity2 to Two, Hours to Time, and any other index to None.
        /// </summary>
        private static void SetCost(ICost cost, double unitCost, TakeoffTemplateImportItem.BaseQuantityIndexType index)
        {
            cost.UnitCost = unitCost;
            cost.QuantityType = index == TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity1 ? TakeoffQuantityType.One
                : (index == TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity2 ? TakeoffQuantityType.Two
                : (index == TakeoffTemplateImportItem.BaseQuantityIndexType.Hours ? TakeoffQuantityType.Time : TakeoffQuantityType.None));
        }

        #endregion

        #region Exporters

        /// <summary>
        /// The exporter of the type for the file the user chooses among the exporters' file types; null when the
        /// user cancels or no exporter writes files of its extension (which the user is told).
        /// </summary>
        private static ITakeoffPluginExporter ChooseExporter(TakeoffInstance instance, string identifier, TakeoffPluginComponentType type, out string file)
        {
            List<ITakeoffPluginExporter> exporters = Components<ITakeoffPluginExporter>(type);
            SaveFileDialog dialog = new SaveFileDialog();
            // The save dialog starts with the project's name as the file name.
            dialog.FileName = instance.Project.ProjectName;
            file = ChooseFile(instance, identifier, dialog, Filter(exporters.ConvertAll(e => new KeyValuePair<string, string>(e.FileDescription, e.FileExtension))));
            if (file == null)
            {
                return null;
            }
            // The file is copied to a local because C# does not let a lambda capture an out
            // parameter.
            string chosen = file;
            ITakeoffPluginExporter exporter = exporters.Find(e => HasExtension(chosen, e.FileExtension));
            if (exporter == null)
            {
                // The message names the chosen extension, e.g. ".xyz", and the method still
                // returns the null exporter.
                ErrMsgReporter.ShowExcliamMsgBox(string.Format("No exporter writes files of the type {0}.", Path.GetExtension(file)));
            }
            return exporter;
        }

        /// <summary>Runs the export; an exporter that fails tells the user why, and is released.</summary>
        private static void Run(ITakeoffPluginExporter exporter, Action export)
        {
            // Close is reached only when the export ends without an exception; otherwise,
            // including an exception from Close itself, the exporter is disposed and the message
            // shown.
            try
            {
                export();
                exporter.Close();
            }
            catch (Exception e)
            {
                exporter.Dispose();
                ErrMsgReporter.ShowExcliamMsgBox(e.Message);
            }
        }

        /// <summary>Opens the root node: the project with its currency and file.</summary>
        private static void BeginRoot(ITakeoffPluginExporter exporter, TakeoffProject project)
        {
            // The root node is left open; the caller sends the tree and then calls EndNode to
            // close it.
            exporter.BeginNode(project.ProjectName, N.Root);
            exporter.SendData(D.Currency, project.Currency);
            exporter.SendData(D.Path, project.FilePath);
            exporter.DataSendComplete();
        }

        #endregion

        #region Template export

        /// <summary>
        /// Exports the takeoff tree as a template to the file the user chooses, by the template exporter of its
        /// extension: its groups, items (with their quantities), components, fields, and the items' objects under
        /// the sheets they were measured on, with units as templates name them.
        /// </summary>
        private static void ExportTemplate(TakeoffInstance instance)
        {
            TakeoffProject project = instance.Project;
            string file;
            ITakeoffPluginExporter exporter = ChooseExporter(instance, CommandIdentifiers.CMD_SAVEPROJECTASTEMPLATE, TakeoffPluginComponentType.TemplateExporter, out file);
            // An exporter that refuses the whole-project scope stops the export before anything is
            // prepared or written.
            if (exporter == null || !exporter.AcceptDataForScope(TakeoffExporterScope.All, project.ProjectName, true))
            {
                return;
            }
            Run(exporter, () =>
            {
                exporter.Prepare(file, null);
                BeginRoot(exporter, project);
                // Only the root's direct children are passed in; SendTemplate recurses below them.
                foreach (ITakeoffEntity child in project.EntityProcessor.RootEntity.Children)
                {
                    SendTemplate(exporter, (TakeoffEntity)child, project.DocumentManager);
                }
                exporter.EndNode();
            });
        }

        /// <summary>
        /// Writes one group or item node with its data, then its component, field and child or
        /// object nodes, and closes it; entities of any other kind are skipped along with
        /// everything under them.
        /// </summary>
        private static void SendTemplate(ITakeoffPluginExporter exporter, TakeoffEntity entity, DocumentManager documents)
        {
            TakeoffItem item = entity as TakeoffItem;
            if (item == null && !(entity is TakeoffGroup))
            {
                return;
            }
            exporter.BeginNode(entity.Name, item == null ? N.Group : ItemNode(item.Kind));
            exporter.SendData(D.Name, entity.Name);
            // The DatabaseID sent as Id is the same value that components using this item send as
            // ItemAssemblyId, linking the two in the file.
            exporter.SendData(D.Id, entity.DatabaseID.ToString());
            exporter.SendData(D.WBS, entity.WBS);
            exporter.SendData(D.ConcatWBS, ConcatenatedWBS.getConcatenatedWBS(entity));
            exporter.SendData(D.Remarks, entity.Remarks);
            // Item data goes before DataSendComplete, because every SendData of a node precedes
            // that call.
            if (item != null)
            {
                SendItem(exporter, item);
            }
            exporter.DataSendComplete();
            if (item != null)
            {
                foreach (TakeoffComponent component in item.ComponentList)
                {
                    TakeoffItem used = item.Processor.GetTakeoffEntity(component.ItemID) as TakeoffItem;
                    // A component is skipped when it has no item id, its id resolves to no item,
                    // or it resolves to another component.
                    if (component.ItemID == 0 || used == null || used is TakeoffComponent)
                    {
                        continue;
                    }
                    exporter.BeginNode(string.Empty, ComponentNode(used.Kind));
                    exporter.SendData(D.ItemAssemblyId, used.DatabaseID.ToString());
                    exporter.SendData(D.ItemAssemblyFormula, component.Quantity1.Formula);
                    exporter.SendData(D.ItemAssemblyUnits, Unit(component.Quantity1));
                    exporter.SendData(D.ItemAssemblyFormula2, component.Quantity2.Formula);
                    exporter.SendData(D.ItemAssemblyUnits2, Unit(component.Quantity2));
                    exporter.DataSendComplete();
                    exporter.EndNode();
                }
            }
            // Each user field becomes its own child node holding its name and value.
            foreach (KeyValuePair<string, string> field in entity.Fields)
            {
                exporter.BeginNode(string.Empty, N.UserDefinedField);
                exporter.SendData(D.UserFieldName, field.Key);
                exporter.SendData(D.UserFieldValue, field.Value);
                exporter.DataSendComplete();
                exporter.EndNode();
            }
            // Groups recurse into their children; items send their measured objects instead.
            if (item == null)
            {
                foreach (ITakeoffEntity child in entity.Children)
                {
                    SendTemplate(exporter, (TakeoffEntity)child, documents);
                }
            }
            else
            {
                SendObjects(exporter, item, documents);
            }
            exporter.EndNode();
        }

        /// <summary>The objects of the item with their quantities, under a node for each sheet they were measured on.</summary>
        private static void SendObjects(ITakeoffPluginExporter exporter, TakeoffItem item, DocumentManager documents)
        {
            // Every child of the item is cast to TakeoffObject, and GroupBy keeps the order in
            // which sheets first appear; e.g. objects on sheets A, B, A give a node for A with two
            // objects, then one for B.
            foreach (IGrouping<string, TakeoffObject> objects in item.Children.Cast<TakeoffObject>().GroupBy(o => o.SectionHref))
            {
                // A sheet href that finds no section still gets a node, with an empty title and
                // the href as its id.
                ISection sheet = documents.FindSection(objects.Key);
                string title = sheet != null ? sheet.Title : string.Empty;
                exporter.BeginNode(title, N.Sheet);
                exporter.SendData(D.ObjectSheetID, objects.Key);
                exporter.SendData(D.ObjectSheetName, title);
                exporter.DataSendComplete();
                foreach (TakeoffObject obj in objects)
                {
                    exporter.BeginNode(obj.Name, ObjectNode(item.Kind));
                    exporter.SendData(D.ObjectAssemblyQuantity1, obj.Quantity1.Value);
                    exporter.SendData(D.ObjectAssemblyQuantity1UOM, Unit(obj.Quantity1));
                    exporter.SendData(D.ObjectAssemblyQuantity2, obj.Quantity2.Value);
                    exporter.SendData(D.ObjectAssemblyQuantity2UOM, Unit(obj.Quantity2));
                    exporter.DataSendComplete();
                    exporter.EndNode();
                }
                exporter.EndNode();
            }
        }

        /// <summary>The costs, time, quantities and colour of an item, and what its kind of template item carries.</summary>
        private static void SendItem(ITakeoffPluginExporter exporter, TakeoffItem item)
        {
            // The base quantity index is taken from the material cost's quantity type, the same
            // value sent as the material index below.
            exporter.SendData(D.ItemBaseQuantityIndex, Index(item.MaterialCost.QuantityType));
            exporter.SendData(D.ItemQuantity1Type, QuantityType(item.Quantity1));
            exporter.SendData(D.ItemQuantity1, item.Quantity1.Value);
            exporter.SendData(D.ItemQuantity1UOM, Unit(item.Quantity1));
            exporter.SendData(D.ItemQuantity2Type, QuantityType(item.Quantity2));
            exporter.SendData(D.ItemQuantity2, item.Quantity2.Value);
            exporter.SendData(D.ItemQuantity2UOM, Unit(item.Quantity2));
            exporter.SendData(D.ItemTimeCost, item.Time.UnitTime);
            exporter.SendData(D.ItemTimeUOM, UOMStringConverter.ConvertUOMToTemplateString(item.Time.UOM));
            exporter.SendData(D.ItemUnitCost, item.MaterialCost.UnitCost);
            exporter.SendData(D.ItemLaborCost, item.LaborCost.UnitCost);
            exporter.SendData(D.ItemSubcontractorCost, item.SubcontractorCost.UnitCost);
            exporter.SendData(D.ItemEquipmentCost, item.EquipmentCost.UnitCost);
            exporter.SendData(D.ItemTimeQuantityIndex, Index(item.Time.QuantityType));
            exporter.SendData(D.ItemMaterialQuantityIndex, Index(item.MaterialCost.QuantityType));
            exporter.SendData(D.ItemLaborQuantityIndex, Index(item.LaborCost.QuantityType));
            exporter.SendData(D.ItemSubcontractorQuantityIndex, Index(item.SubcontractorCost.QuantityType));
            exporter.SendData(D.ItemEquipmentQuantityIndex, Index(item.EquipmentCost.QuantityType));
            exporter.SendData(D.ItemColor, (object)item.Color);
            // The name of the processor's default length unit serves as the unit of every
            // thickness, height and length sent below.
            string length = UOMStringConverter.ConvertUOMToString(item.Processor.DefaultUnit(TakeoffValueType.Length.ToString()), UnitType.Length, Quantifier.None);
            // Area, count and linear items send fixed values: zero sizes and angle, scale 1.0,
            // symbol 0 and symbol size 8; volume and other kinds send none.
            switch (item.Kind)
            {
                case TakeoffEntityType.AreaItem:
                    exporter.SendData(D.ItemAreaThickness, 0.0);
                    exporter.SendData(D.ItemAreaThicknessUOM, length);
                    exporter.SendData(D.ItemAreaHatch, string.Empty);
                    exporter.SendData(D.ItemAreaAngle, 0.0);
                    exporter.SendData(D.ItemAreaScale, 1.0);
                    break;
                case TakeoffEntityType.CountItem:
                    exporter.SendData(D.ItemCountThickness, 0.0);
                    exporter.SendData(D.ItemCountThicknessUOM, length);
                    exporter.SendData(D.ItemCountHeight, 0.0);
                    exporter.SendData(D.ItemCountHeightUOM, length);
                    exporter.SendData(D.ItemCountLength, 0.0);
                    exporter.SendData(D.ItemCountLengthUOM, length);
                    exporter.SendData(D.ItemCountSymbol, 0);
                    exporter.SendData(D.ItemCountSymbolSize, 8);
                    break;
                case TakeoffEntityType.LinearItem:
                    exporter.SendData(D.ItemLinearThickness, 0.0);
                    exporter.SendData(D.ItemLinearThicknessUOM, length);
                    exporter.SendData(D.ItemLinearHeight, 0.0);
                    exporter.SendData(D.ItemLinearHeightUOM, length);
                    break;
            }
        }

        /// <summary>The template's index of the quantity that a cost applies to, as the importers read it back.</summary>
        private static int Index(TakeoffQuantityType type)
        {
            // Two maps to Quantity2, Time to Hours, None to One, and any other type to Quantity1;
            // the result is sent as the enum's integer value.
            TakeoffTemplateImportItem.BaseQuantityIndexType index = type == TakeoffQuantityType.Two ? TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity2
                : (type == TakeoffQuantityType.Time ? TakeoffTemplateImportItem.BaseQuantityIndexType.Hours
                : (type == TakeoffQuantityType.None ? TakeoffTemplateImportItem.BaseQuantityIndexType.One : TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity1));
            return (int)index;
        }

        /// <summary>The unit of the quantity as templates name it; none for a quantity without a formula.</summary>
        private static string Unit(IQuantity quantity)
        {
            // The unit of a quantity with no formula is empty, whatever its UOM holds.
            return quantity.Formula.Length == 0 ? string.Empty : UOMStringConverter.ConvertUOMToTemplateString(quantity.UOM);
        }

        /// <summary>The template's type of the quantity: what its unit measures; none for another unit or no formula.</summary>
        private static string QuantityType(IQuantity quantity)
        {
            // E.g. a Length unit gives "Linear" and an Area unit "Area", the inverse of Formula's
            // mapping on import; an empty formula gives an empty type.
            UnitType type = quantity.Formula.Length == 0 ? UnitType.Unknown : quantity.UnitType;
            switch (type)
            {
                case UnitType.Length:
                    return "Linear";
                case UnitType.Area:
                case UnitType.Volume:
                case UnitType.Count:
                    return type.ToString();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The template node type of an item kind; kinds other than the four measured ones become
        /// ItemUndefined.
        /// </summary>
        private static N ItemNode(TakeoffEntityType kind)
        {
            switch (kind)
            {
                case TakeoffEntityType.CountItem: return N.ItemCount;
                case TakeoffEntityType.AreaItem: return N.ItemArea;
                case TakeoffEntityType.VolumeItem: return N.ItemVolume;
                case TakeoffEntityType.LinearItem: return N.ItemLinear;
                default: return N.ItemUndefined;
            }
        }

        /// <summary>
        /// The template node type of an object, by its item's kind; other kinds become
        /// ObjectAssembly.
        /// </summary>
        private static N ObjectNode(TakeoffEntityType kind)
        {
            switch (kind)
            {
                case TakeoffEntityType.CountItem: return N.ObjectCount;
                case TakeoffEntityType.AreaItem: return N.ObjectArea;
                case TakeoffEntityType.VolumeItem: return N.ObjectVolume;
                case TakeoffEntityType.LinearItem: return N.ObjectLinear;
                default: return N.ObjectAssembly;
            }
        }

        /// <summary>
        /// The template node type of a component, by the used item's kind; linear items and every
        /// other kind become AssemblyComponentLinear.
        /// </summary>
        private static N ComponentNode(TakeoffEntityType kind)
        {
            switch (kind)
            {
                case TakeoffEntityType.CountItem: return N.AssemblyComponentCount;
                case TakeoffEntityType.AreaItem: return N.AssemblyComponentArea;
                case TakeoffEntityType.VolumeItem: return N.AssemblyComponentVolume;
                default: return N.AssemblyComponentLinear;
            }
        }

        #endregion

        #region Report and workbook export

        /// <summary>
        /// Exports the takeoff tree as a report, or with its objects as the workbook, to the file the user chooses,
        /// by the file exporter of its extension: a row per group and item (and object) with its quantities and
        /// costs under the exporter's headings.
        /// </summary>
        private static void Export(TakeoffInstance instance, string identifier, bool objects)
        {
            TakeoffProject project = instance.Project;
            string file;
            ITakeoffPluginExporter exporter = ChooseExporter(instance, identifier, TakeoffPluginComponentType.FileExporter, out file);
            // An exporter that refuses the item-or-field scope stops the export before anything is
            // prepared or written.
            if (exporter == null || !exporter.AcceptDataForScope(TakeoffExporterScope.ItemOrField, project.ProjectName, true))
            {
                return;
            }
            Run(exporter, () =>
            {
                exporter.Prepare(file, null);
                BeginRoot(exporter, project);
                SendRows(exporter, project.EntityProcessor.RootEntity, objects);
                exporter.EndNode();
            });
        }

        /// <summary>
        /// Writes a row node for each child of the parent, depth first: objects become rows only
        /// when objects is true and never descend, while groups and items send their data, their
        /// children's rows, then close.
        /// </summary>
        private static void SendRows(ITakeoffPluginExporter exporter, ITakeoffEntity parent, bool objects)
        {
            foreach (ITakeoffEntity entity in parent.Children)
            {
                ITakeoffItem item = entity as ITakeoffItem;
                // Objects are checked first, so they never reach the group or item row below.
                if (entity is ITakeoffObject)
                {
                    if (objects)
                    {
                        exporter.BeginNode(entity.Name, N.ObjectAssembly);
                        exporter.SendData(D.ClassName, entity.Name);
                        exporter.SendData(D.ItemQuantity1, entity.Quantity1.Value);
                        exporter.SendData(D.ItemQuantity1UOM, entity.Quantity1.UomAbbreviation);
                        exporter.SendData(D.ItemTotalCost, entity.TotalCost);
                        exporter.SendData(D.Remarks, entity.Remarks);
                        exporter.DataSendComplete();
                        exporter.EndNode();
                    }
                    continue;
                }
                exporter.BeginNode(entity.Name, item != null ? N.Item : N.Group);
                exporter.SendData(D.Description, entity.Name);
                // A row that is not an item is labelled "Group" as its class name.
                exporter.SendData(D.ClassName, item != null ? item.NameOfType : "Group");
                exporter.SendData(D.ItemQuantity1, entity.Quantity1.Value);
                exporter.SendData(D.ItemQuantity1UOM, entity.Quantity1.UomAbbreviation);
                exporter.SendData(D.ItemQuantity2, entity.Quantity2.Value);
                exporter.SendData(D.ItemQuantity2UOM, entity.Quantity2.UomAbbreviation);
                // Only items have a time, so only their rows carry hours and the hours unit.
                if (item != null)
                {
                    exporter.SendData(D.HoursComplexity, item.Time.Value);
                    exporter.SendData(D.HoursUnit, item.Time.UomAbbreviation);
                }
                // The four cost totals go to the exporter's four cost keys in this pairing:
                // material to TimeCosts, labor to EquipmentCosts, subcontractor to
                // SubcontractCosts, equipment to OtherCosts.
                exporter.SendData(D.TimeCosts, entity.MaterialTotalCost);
                exporter.SendData(D.EquipmentCosts, entity.LaborTotalCost);
                exporter.SendData(D.SubcontractCosts, entity.SubcontractorTotalCost);
                exporter.SendData(D.OtherCosts, entity.EquipmentTotalCost);
                exporter.SendData(D.ItemTotalCost, entity.TotalCost);
                exporter.SendData(D.Remarks, entity.Remarks);
                exporter.DataSendComplete();
                // Children are sent before EndNode, so their rows nest inside this entity's node.
                SendRows(exporter, entity, objects);
                exporter.EndNode();
            }
        }

        #endregion
    }
}
