/*
 * Drives the exporter and importer plugin components through a fixed call order: a component is
 * found among GetPluginComponents results by its FileExtension, then Prepare, BeginNode with
 * SendData and DataSendComplete, a matching EndNode, and Close. Each test instance gets its own
 * temporary folder, created in the constructor and deleted in Dispose, so written files don't
 * collide between tests. Template tests make a round trip: ExportTemplate writes one fixed tree,
 * Import reads it back through Validate, Prepare, Import and Close, and AssertTemplate checks the
 * result. The report and ATQ tests instead read the written file directly as text lines or XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;
using Xunit;
using D = Autodesk.Takeoff.Plugin.TakeoffExporterNodeDataItem;
using N = Autodesk.Takeoff.Plugin.TakeoffExporterNodeType;

namespace Autodesk.Takeoff.Tests.Plugins
{
    /// <summary>
    /// Drives the plugins as the host does: found through GetPluginComponents in the Plugins folder
    /// beside the entry program, then Prepare, nodes and data, Close.
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so the name is a single plain folder
        /// segment unique to this instance.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public PluginTests()
        {
            // The expected strings use en-US separators such as "$1,500.00", "12.500m2" and
            // "12.5"; fixing the thread culture keeps any formatting that follows the current
            // culture independent of the machine's settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Directory.CreateDirectory(mDir);
        }

        public void Dispose()
        {
            // Recursive delete, so files the test wrote inside the folder don't block removal.
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// FileExtension is read by reflection because T does not expose it. Single fails the test
        /// if no component, or more than one, of that type has the extension. OfType drops
        /// components that don't implement T.
        /// </summary>
        private static T Find<T>(TakeoffPluginComponentType type, string extension) where T : class
        {
            return TakeoffPluginUtilities.GetPluginComponents(type).OfType<T>()
                .Single(c => (string)c.GetType().GetProperty("FileExtension").GetValue(c) == extension);
        }

        /// <summary>
        /// Arguments alternate key, value: pairs[0] is cast to D and sent with pairs[1], and so on.
        /// An odd count runs past the end of the array, and a key that is not a D fails the cast.
        /// </summary>
        private static void Send(ITakeoffPluginExporter exporter, params object[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                exporter.SendData((D)pairs[i], pairs[i + 1]);
            }
        }

        /// <summary>The data that a template exporter needs for every item.</summary>
        private static void SendItem(ITakeoffPluginExporter exporter, string name, string id, string wbs, Color color, params object[] more)
        {
            // ConcatWBS prefixes "1.", so wbs "1" becomes "1.1", under the group whose ConcatWBS
            // is "1". UnitCost 2.5 is one of the values AssertTemplate checks after import.
            Send(exporter, D.Name, name, D.Id, id, D.WBS, wbs, D.ConcatWBS, "1." + wbs, D.Remarks, "",
                D.ItemBaseQuantityIndex, 0, D.ItemQuantity1Type, "Area", D.ItemQuantity1UOM, "SF",
                D.ItemQuantity2Type, "", D.ItemQuantity2UOM, "", D.ItemTimeCost, 0.5, D.ItemTimeUOM, "hr",
                D.ItemUnitCost, 2.5, D.ItemLaborCost, 3.0, D.ItemSubcontractorCost, 0.0, D.ItemEquipmentCost, 0.0,
                D.ItemTimeQuantityIndex, 0, D.ItemMaterialQuantityIndex, 2, D.ItemLaborQuantityIndex, 0,
                D.ItemSubcontractorQuantityIndex, 0, D.ItemEquipmentQuantityIndex, 0, D.ItemColor, color);
            // The type-specific fields go after the shared ones; with none given, the loop in Send
            // does nothing.
            Send(exporter, more);
        }

        /// <summary>A group with an area item (one component, one field) and a count item.</summary>
        private static void ExportTemplate(ITakeoffPluginExporter exporter, string file)
        {
            // Node order is Root, group Walls, area item Brick wall holding one component and one
            // user field, then count item Mortar. Each BeginNode after Root is closed by an
            // EndNode, and DataSendComplete comes after a node's data but before its children
            // begin.
            exporter.Prepare(file, null);
            exporter.BeginNode("Book", N.Root);
            Send(exporter, D.Currency, "€");
            exporter.DataSendComplete();
            exporter.BeginNode("Walls", N.Group);
            Send(exporter, D.Name, "Walls", D.Remarks, "ext, walls", D.WBS, "1", D.ConcatWBS, "1");
            exporter.DataSendComplete();
            exporter.BeginNode("Brick wall", N.ItemArea);
            SendItem(exporter, "Brick wall", "7", "1", Color.Red, D.ItemAreaThickness, 4.0, D.ItemAreaThicknessUOM, "in",
                D.ItemAreaHatch, "BRICK", D.ItemAreaAngle, 45.0, D.ItemAreaScale, 1.0);
            exporter.DataSendComplete();
            // The component's ItemAssemblyId "9" is the Id that Mortar gets below, which is how
            // AssertTemplate ties the component to the Mortar item.
            exporter.BeginNode("", N.AssemblyComponentCount);
            Send(exporter, D.ItemAssemblyId, "9", D.ItemAssemblyFormula, "[Area]*2", D.ItemAssemblyUnits, "SF",
                D.ItemAssemblyFormula2, "", D.ItemAssemblyUnits2, "");
            exporter.DataSendComplete();
            exporter.EndNode();
            exporter.BeginNode("", N.UserDefinedField);
            Send(exporter, D.UserFieldName, "Color code", D.UserFieldValue, "RED");
            exporter.DataSendComplete();
            exporter.EndNode();
            exporter.EndNode();
            exporter.BeginNode("Mortar", N.ItemCount);
            SendItem(exporter, "Mortar", "9", "2", Color.Blue, D.ItemCountThickness, 0.0, D.ItemCountThicknessUOM, "in",
                D.ItemCountHeight, 0.0, D.ItemCountHeightUOM, "in", D.ItemCountLength, 6.0, D.ItemCountLengthUOM, "in",
                D.ItemCountSymbol, 3, D.ItemCountSymbolSize, 8);
            exporter.DataSendComplete();
            exporter.EndNode();
            exporter.EndNode();
            exporter.EndNode();
            exporter.Close();
        }

        /// <summary>
        /// Validate must succeed before Prepare. The importer fills the passed root in Import, and
        /// Close runs only when Import does not throw. Options go through unchanged: null for
        /// separated values, false for ATT.
        /// </summary>
        private static TakeoffTemplateImportRoot Import(ITakeoffPluginImporter importer, string file, object options)
        {
            Assert.True(importer.Validate(file));
            importer.Prepare(file, options);
            TakeoffTemplateImportRoot root = new TakeoffTemplateImportRoot();
            importer.Import(file, root);
            importer.Close();
            return root;
        }

        /// <summary>Checks the tree that ExportTemplate wrote, as an importer read it back.</summary>
        private static void AssertTemplate(TakeoffTemplateImportRoot root)
        {
            // Children come back by index in the order they were exported: Walls first under the
            // root, then Brick wall at 0 and Mortar at 1.
            TakeoffTemplateImportGroup walls = Assert.IsType<TakeoffTemplateImportGroup>(root.GetAt(0));
            Assert.Equal("Walls", walls.Name);
            Assert.Equal("ext, walls", walls.Remarks);
            TakeoffTemplateImportAreaItem brick = Assert.IsType<TakeoffTemplateImportAreaItem>(walls.GetAt(0));
            TakeoffTemplateImportCountItem mortar = Assert.IsType<TakeoffTemplateImportCountItem>(walls.GetAt(1));
            Assert.Equal("Brick wall", brick.Name);
            Assert.Equal(2.5, brick.UnitCost);
            // Compared as ARGB because Color equality also compares name and known-color state, so
            // a read-back Color.FromArgb value would not equal Color.Red.
            Assert.Equal(Color.Red.ToArgb(), brick.Color.ToArgb());
            Assert.Equal("BRICK", brick.Hatch);
            Assert.Equal(TakeoffTemplateImportItem.BaseQuantityIndexType.One, brick.MaterialQuantityIndex);
            // Both enumerators are structs held in locals; MoveNext must be called before Current,
            // and only the first entry is checked.
            Dictionary<string, TakeoffTemplateImportItemField>.Enumerator fields = brick.UserFieldsEnumerator;
            Assert.True(fields.MoveNext());
            Assert.Equal("Color code", fields.Current.Key);
            Assert.Equal("RED", fields.Current.Value.Value);
            List<KeyValuePair<string, TakeoffTemplateImportComponent>>.Enumerator components = brick.ComponentsEnumerator;
            Assert.True(components.MoveNext());
            // Holds only if the importer resolves the component's assembly id "9" to the item
            // whose Id is "9".
            Assert.Equal(mortar.Id, components.Current.Value.ItemId);
            Assert.Equal("[Area]*2", components.Current.Value.Formula);
            Assert.Equal("Mortar", mortar.Name);
            Assert.Equal(3, mortar.Symbol);
        }

        [Fact]
        public void FindsEachPluginComponentUnderItsType()
        {
            // A type that no plugin has does not make the look-up search the folder again.
            List<ITakeoffPluginComponent> exporters = TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.FileExporter);
            Assert.Null(TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.Debug));
            Assert.Same(exporters, TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.FileExporter));
            Assert.Equal(new[] { "CSVExporterComponent" },
                TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.FileExporter).Select(c => c.GetType().Name));
            // Exporters are compared in the order returned; the importers below are sorted by name
            // first, so only their set matters.
            Assert.Equal(new[] { "ATQExporterComponent", "TemplateExporterComponentATT", "CSVTemplateExporterComponent", "TSVTemplateExporterComponent" },
                TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.TemplateExporter).Select(c => c.GetType().Name));
            Assert.Equal(new[] { "CSVTemplateImporterComponent", "TemplateImporterComponentATT", "TSVTemplateImporterComponent" },
                TakeoffPluginUtilities.GetPluginComponents(TakeoffPluginComponentType.TemplateImporter).Select(c => c.GetType().Name).OrderBy(n => n));
        }

        [Fact]
        public void ExportsAReportToCsvAndMutesItemsWithoutQuantity()
        {
            string file = Path.Combine(mDir, "report.csv");
            ITakeoffPluginExporter exporter = Find<ITakeoffPluginExporter>(TakeoffPluginComponentType.FileExporter, ".csv");
            // The CSV report exporter accepts ItemOrField scope but not All; the ATQ exporter
            // below accepts All.
            Assert.True(exporter.AcceptDataForScope(TakeoffExporterScope.ItemOrField, "", true));
            Assert.False(exporter.AcceptDataForScope(TakeoffExporterScope.All, "", true));
            exporter.Prepare(file, null);
            exporter.BeginNode("Spec", N.Root);
            Send(exporter, D.Currency, "$");
            exporter.DataSendComplete();
            exporter.BeginNode("Wall", N.Item);
            Send(exporter, D.Description, "Brick wall, ext", D.ClassName, "Masonry", D.ItemQuantity1, 12.5,
                D.ItemQuantity1UOM, "m2", D.ItemTotalCost, 1500.0, D.Remarks, "ok");
            exporter.DataSendComplete();
            exporter.EndNode();
            // This item has ItemQuantity1 0 and holds a section, so it is nested differently from
            // Wall. The file check below expects no line for it or for its section.
            exporter.BeginNode("Empty", N.Item);
            Send(exporter, D.Description, "Empty", D.ItemQuantity1, 0.0);
            exporter.DataSendComplete();
            exporter.BeginNode("S1", N.Section);
            Send(exporter, D.ClassName, "Sec A", D.SectionQuantity, 3.0);
            exporter.DataSendComplete();
            exporter.EndNode();
            exporter.EndNode();
            // A project with areas gives both quantities the project's area symbol.
            exporter.BeginNode("Site", N.Project);
            Send(exporter, D.ClassName, "Site", D.ItemQuantity1, 80.0, D.ItemQuantity2, 100.0,
                D.ProjectTotalArea, 100.0, D.ProjectPlanArea, 80.0, D.ProjectTotalAreaSymbol, "m2");
            exporter.DataSendComplete();
            exporter.EndNode();
            exporter.EndNode();
            exporter.Close();

            // Read with the system default encoding, which is what the test expects the exporter
            // to have written.
            string[] lines = File.ReadAllLines(file, Encoding.Default);
            // Three lines means the header, the Wall row and the Site row; the Empty item and its
            // S1 section are left out.
            Assert.Equal(3, lines.Length);
            Assert.StartsWith("Description,Objects,Components,", lines[0]);
            // The description is quoted because it contains a comma. Quantity 12.5 with UOM m2
            // becomes "12.500m2", and cost 1500 takes the "$" sent on the root node: "$1,500.00".
            Assert.Equal("\"Brick wall, ext\",Masonry,,,,\"12.500m2\",,,,,,,,,,,,\"$1,500.00\",ok,", lines[1]);
            Assert.StartsWith(",,Site,,,\"80.000m2\",\"100.000m2\",", lines[2]);
        }

        [Theory]
        [InlineData(".csv")]
        [InlineData(".tsv")]
        public void ExportsATemplateToSeparatedValuesAndImportsItBack(string extension)
        {
            string file = Path.Combine(mDir, "template" + extension);
            ExportTemplate(Find<ITakeoffPluginExporter>(TakeoffPluginComponentType.TemplateExporter, extension), file);
            ITakeoffPluginImporter importer = Find<ITakeoffPluginImporter>(TakeoffPluginComponentType.TemplateImporter, extension);
            AssertTemplate(Import(importer, file, null));

            // A file that has only these three columns is rejected by Validate, even though the
            // importer read the full exported header above.
            File.WriteAllText(file, "Group,Type,Item\nWalls,Group,\n");
            Assert.False(importer.Validate(file));
        }

        [Fact]
        public void CsvImportNestsByWbsPrefixAndEndsAtAnUnclosedQuote()
        {
            // Data/Templates is resolved against the working directory. Single needs exactly one
            // "Floors,Group" row and one "Floors,Item" row, because those two rows are the models
            // for the rows written below.
            string[] lines = File.ReadAllLines(Path.Combine("Data", "Templates", "Walls and floors.csv"));
            string group = lines.Single(l => l.StartsWith("Floors,Group")), slab = lines.Single(l => l.StartsWith("Floors,Item"));
            string file = Path.Combine(mDir, "wbs.csv");
            // The first two lines are kept as they are. The group row becomes Site (WBS 2), and
            // then Site\Walls with ",2,2" turned into ",1,2.1". The slab row becomes Brick at
            // 2.1.1 and Paint with ",1,2.1" turned into ",12,2.12". As text, "2.12" starts with
            // "2.1", yet Paint must land under Site beside Walls, so nesting has to follow whole
            // WBS segments.
            File.WriteAllLines(file, lines.Take(2).Concat(new[] {
                group.Replace("Floors", "Site"),
                group.Replace("Floors", "Site\\Walls").Replace(",2,2", ",1,2.1"),
                slab.Replace("Floors,Item,Slab", "Site\\Walls,Item,Brick").Replace(",1,2.1", ",1,2.1.1"),
                slab.Replace("Floors,Item,Slab", "Site,Item,Paint").Replace(",1,2.1", ",12,2.12") }));
            ITakeoffPluginImporter importer = Find<ITakeoffPluginImporter>(TakeoffPluginComponentType.TemplateImporter, ".csv");
            TakeoffTemplateImportGroup site = (TakeoffTemplateImportGroup)Import(importer, file, null).GetAt(0);
            Assert.Equal(new[] { "Walls", "Paint" }, new[] { site.GetAt(0).Name, site.GetAt(1).Name });

            // The new row opens a quote that never closes. Import runs on a task, its exceptions
            // are swallowed, and Wait must return true within 10 seconds, so the test passes if
            // the import either finishes or throws and fails only if it keeps running.
            File.AppendAllText(file, "Site,Item,\"Primer\n");
            Assert.True(System.Threading.Tasks.Task.Run(() => { try { Import(importer, file, null); } catch (Exception) { } }).Wait(10000));
        }

        [Fact]
        public void ExportsATemplateToAttAndImportsItBack()
        {
            string file = Path.Combine(mDir, "template.att");
            ExportTemplate(Find<ITakeoffPluginExporter>(TakeoffPluginComponentType.TemplateExporter, ".att"), file);
            // False is the options value passed to the ATT importer's Prepare. TemplateCurrency
            // comes from the Currency sent on the Root node, and Path is the imported file.
            TakeoffTemplateImportRoot root = Import(Find<ITakeoffPluginImporter>(TakeoffPluginComponentType.TemplateImporter, ".att"), file, false);
            AssertTemplate(root);
            Assert.Equal("€", root.TemplateCurrency);
            Assert.Equal(file, root.Path);
        }

        [Fact]
        public void AttImportRefusesOtherFilesAndReportsAMissingRequiredAttribute()
        {
            ITakeoffPluginImporter importer = Find<ITakeoffPluginImporter>(TakeoffPluginComponentType.TemplateImporter, ".att");
            string file = Path.Combine(mDir, "bad.att");
            // A template with groups but no entities does not pass Validate.
            File.WriteAllText(file, "<template><groups/></template>");
            Assert.False(importer.Validate(file));

            // This object element is recognised, but it lacks an attribute the importer requires.
            // Prepare and Import are called without Validate, and Import throws.
            File.WriteAllText(file, "<template><entities><object name=\"Wall\" type=\"area\" qty1_type=\"Area\"/></entities></template>");
            importer.Prepare(file, false);
            TakeoffImportException e = Assert.Throws<TakeoffImportException>(() => importer.Import(file, new TakeoffTemplateImportRoot()));
            // Carriage returns are removed so the comparison doesn't depend on the line endings
            // ErrorMessage uses.
            Assert.Equal("An unknown error occurred attempting to import\nInvalid Data", importer.ErrorMessage(e).Replace("\r", ""));
        }

        [Fact]
        public void ExportsQuantitiesToAtq()
        {
            string file = Path.Combine(mDir, "job.atq");
            ITakeoffPluginExporter exporter = Find<ITakeoffPluginExporter>(TakeoffPluginComponentType.TemplateExporter, ".atq");
            Assert.True(exporter.AcceptDataForScope(TakeoffExporterScope.All, "", true));
            // Here DataSendComplete is called only once, after every node has closed, unlike in
            // the other exporters' sequences.
            exporter.Prepare(file, null);
            exporter.BeginNode("P", N.Root);
            Send(exporter, D.Path, "jobs/j1");
            exporter.BeginNode("Wall A", N.ObjectArea);
            Send(exporter, D.ObjectAreaArea, 12.5, D.ObjectAreaAreaUOM, "SF");
            exporter.BeginNode("", N.Components);
            Send(exporter, D.ItemAssemblyId, "7", D.ItemAssemblyFormula, "[Area]*2");
            exporter.EndNode();
            exporter.BeginNode("Identity", N.DWFCategory);
            exporter.BeginNode("", N.DWFProperty);
            Send(exporter, D.DWFPropertyName, "Mark", D.DWFNativeValue, "A1");
            exporter.EndNode();
            exporter.EndNode();
            exporter.EndNode();
            // Wall A closed at the EndNode above, so the sheet is a sibling of the object under
            // the root, which is why it is looked up at entities/sheet.
            exporter.BeginNode("", N.Sheet);
            Send(exporter, D.ObjectSheetID, "A101");
            exporter.EndNode();
            exporter.EndNode();
            exporter.DataSendComplete();
            exporter.Close();

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            XmlElement root = doc.DocumentElement;
            // Path, sent on the Root node, becomes the path attribute of the project element.
            Assert.Equal("jobs/j1", root.SelectSingleNode("project/@path").Value);
            XmlElement wall = (XmlElement)root.SelectSingleNode("entities/object[@name='Wall A']");
            Assert.Equal("12.5", wall.GetAttribute("area"));
            Assert.Equal("SF", wall.GetAttribute("area_uom"));
            // The Components node becomes an assembly keyed by idref, and the DWF category and
            // property become metadata/category/property with Name attributes.
            Assert.Equal("[Area]*2", wall.SelectSingleNode("assemblies/assembly[@idref='7']/@formula").Value);
            Assert.Equal("A1", wall.SelectSingleNode("metadata/category[@Name='Identity']/property[@Name='Mark']/@value").Value);
            Assert.Equal("A101", root.SelectSingleNode("entities/sheet/sheet_id").InnerText);
        }
    }
}
