/*
 * Writes takeoff data as an XML quantity file on top of a template header, driven by the host's
 * export walk. BeginNode records each node type on mTypeStack and moves mCurrentNode down to a new
 * element. EndNode moves back up. AppendNode turns each data item into an attribute or child
 * element of whatever element is current. Root is expected first, since it creates the entities
 * element that object nodes are appended to. Components and DWFCategory nodes also add an
 * assemblies or metadata wrapper, which EndNode has to step past on the way back up.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.ATT;
using Autodesk.Takeoff.Plugin.ATQ.Properties;

namespace Autodesk.Takeoff.Plugin.ATQ
{
    /// <summary>
    /// Exports takeoff data to a quantity file built from a template.
    /// </summary>
    public class ATQExporterComponent : TemplateExporterComponentATT
    {
        /// <summary>
        /// Display name, read from the localized resource table on every access rather than cached
        /// here.
        /// </summary>
        public override string Name
        {
            get
            {
                return Resources.STR_AUTODESKTAKEOFFQUANTITYFILE;
            }
        }

        /// <summary>
        /// Reports this component as a template exporter, the type under which the plug-in's
        /// Components dictionary registers it.
        /// </summary>
        public override TakeoffPluginComponentType PluginType
        {
            get
            {
                return TakeoffPluginComponentType.TemplateExporter;
            }
        }

        /// <summary>
        /// The file type text and the extension both come from the resource table, so changing the
        /// output extension means editing the resource, not this class.
        /// </summary>
        public override string FileDescription
        {
            get
            {
                return Resources.STR_FILEDESCRIPTOR;
            }
        }

        public override string FileExtension
        {
            get
            {
                return Resources.STR_FILEEXTENSION;
            }
        }

        public ATQExporterComponent()
        {
        }

        /// <summary>
        /// Only delegates to the base; the document structure this exporter needs is built later,
        /// when BeginNode receives the Root node.
        /// </summary>
        public override void Prepare(string fileName, object options)
        {
            base.Prepare(fileName, options);
        }

        /// <summary>
        /// Only the All scope is accepted, so name and current never affect the answer; every
        /// narrower scope returns false.
        /// </summary>
        public override bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current)
        {
            if (scope == TakeoffExporterScope.All)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds nothing to the base close.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }


        /// <summary>
        /// Each handled case pushes its type and name before changing mCurrentNode, so EndNode can
        /// peek at the entry and decide how far up to move.
        /// </summary>
        public override void BeginNode(string name, TakeoffExporterNodeType type)
        {
            switch (type)
            {
                case TakeoffExporterNodeType.Root:
                    {
                        // It all begins here...
                        Assembly assembly = Assembly.GetExecutingAssembly();
                        // The plug-in assembly's own path is what WriteTemplateHeader receives; it
                        // returns the root element that every element below is attached to.
                        string location = assembly.Location;

                        // Pushed before anything is written, so the matching EndNode for Root
                        // finds an entry on the stack.
                        mTypeStack.Push(new KeyValuePair<TakeoffExporterNodeType, string>(type, name));

                        // Write the start XML and project element
                        XmlElement root = base.WriteTemplateHeader(location);

                        XmlElement projectElement = mXmlDoc.CreateElement("project");
                        root.AppendChild(projectElement);

                        // add path attribute
                        XmlAttribute pathAttr = mXmlDoc.CreateAttribute("path");
                        // Starts as the export file name; a later Path data item overwrites this
                        // same attribute through AppendNode.
                        pathAttr.Value = mFileName;
                        projectElement.Attributes.Append(pathAttr);

                        // These elements are appended empty, and no data item in AppendNode fills
                        // them; the sheet items write sheet_id and similar children under the
                        // current node instead.
                        XmlElement currencyElement = mXmlDoc.CreateElement("currency");
                        root.AppendChild(currencyElement);

                        XmlElement hoursPerDayElement = mXmlDoc.CreateElement("HOURSPERDAY");
                        root.AppendChild(hoursPerDayElement);

                        XmlElement daysPerWeekElement = mXmlDoc.CreateElement("DAYSPERWEEK");
                        root.AppendChild(daysPerWeekElement);

                        XmlElement weeksPerMonthElement = mXmlDoc.CreateElement("WEEKSPERMONTH");
                        root.AppendChild(weeksPerMonthElement);

                        XmlElement sheetNameElement = mXmlDoc.CreateElement("current_sheet_name");
                        root.AppendChild(sheetNameElement);

                        XmlElement sheetIdElement = mXmlDoc.CreateElement("current_sheet_id");
                        root.AppendChild(sheetIdElement);

                        XmlElement sheetStructureElement = mXmlDoc.CreateElement("current_sheet_structure");
                        root.AppendChild(sheetStructureElement);

                        // From here on, entities is the current node, so object nodes opened next
                        // become its children.
                        mCurrentNode = mXmlDoc.CreateElement("entities");
                        root.AppendChild(mCurrentNode);

                    }
                    break;

                // All five object kinds produce the same object element; they differ only in which
                // data items AppendNode later receives for them.
                case TakeoffExporterNodeType.ObjectAssembly:
                case TakeoffExporterNodeType.ObjectArea:
                case TakeoffExporterNodeType.ObjectLinear:
                case TakeoffExporterNodeType.ObjectCount:
                case TakeoffExporterNodeType.ObjectVolume:
                    {
                        mTypeStack.Push(new KeyValuePair<TakeoffExporterNodeType, string>(type, name));

                        XmlElement objectElement = mXmlDoc.CreateElement("object");
                        SetAttributeString(objectElement, "name", name);
                        mCurrentNode.AppendChild(objectElement);

                        // Descending makes later data items and nested nodes land on this object.
                        mCurrentNode = objectElement;
                    }
                    break;
                case TakeoffExporterNodeType.Components:
                    {
                        mTypeStack.Push(new KeyValuePair<TakeoffExporterNodeType, string>(type, name));

                        string elementName = "assemblies";
                        // A bare element name in SelectSingleNode matches only direct children, so
                        // each object keeps a single assemblies wrapper. For example, two
                        // Components nodes under one object give one assemblies element holding
                        // two assembly elements.
                        XmlElement element = mCurrentNode.SelectSingleNode(elementName) as XmlElement;
                        if (element == null)
                        {
                            element = mXmlDoc.CreateElement(elementName);
                            mCurrentNode.AppendChild(element);
                        }

                        XmlElement addElement = mXmlDoc.CreateElement("assembly");
                        element.AppendChild(addElement);

                        // Current is the new assembly, not the wrapper; EndNode relies on this
                        // when it climbs one extra level.
                        mCurrentNode = addElement;
                    }
                    break;
                case TakeoffExporterNodeType.DWFCategory:
                    {
                        mTypeStack.Push(new KeyValuePair<TakeoffExporterNodeType, string>(type, name));

                        string elementName = "metadata";
                        // Same reuse rule as for assemblies: one metadata wrapper per parent, with
                        // one category element added per DWFCategory node.
                        XmlElement element = mCurrentNode.SelectSingleNode(elementName) as XmlElement;

                        if (element == null)
                        {
                            element = mXmlDoc.CreateElement(elementName);
                            mCurrentNode.AppendChild(element);
                        }

                        XmlElement categoryElement = mXmlDoc.CreateElement("category");
                        element.AppendChild(categoryElement);

                        mCurrentNode = categoryElement;
                        // The two-argument overload names no element, so this call has to come
                        // after mCurrentNode points at the new category, or Name would land on the
                        // parent.
                        SetAttributeString("Name", name);
                    }
                    break;

                case TakeoffExporterNodeType.DWFProperty:
                    {
                        mTypeStack.Push(new KeyValuePair<TakeoffExporterNodeType, string>(type, name));

                        // The property's name is not taken from the node name; it arrives later as
                        // the DWFPropertyName data item.
                        XmlElement objectElement = mXmlDoc.CreateElement("property");
                        mCurrentNode.AppendChild(objectElement);

                        mCurrentNode = objectElement;
                    }
                    break;

                case TakeoffExporterNodeType.Sheet:
                    {
                        mTypeStack.Push(new KeyValuePair<TakeoffExporterNodeType, string>(type, name));

                        // Sheet data such as sheet_id arrives through AppendNode while this
                        // element is current.
                        XmlElement objectElement = mXmlDoc.CreateElement("sheet");
                        mCurrentNode.AppendChild(objectElement);

                        mCurrentNode = objectElement;
                    }
                    break;

                default:
                    // Node types not listed above are left to the base class.
                    base.BeginNode(name, type);
                    break;
            }
        }



        /// <summary>
        /// Components and DWFCategory elements sit inside a wrapper, so their parent is the
        /// wrapper, not the node that was current when BeginNode ran. For those two types this
        /// method climbs one more level.
        /// </summary>
        public override void EndNode()
        {
            // determine if end is an assembly
            TakeoffExporterNodeType typeElement = (TakeoffExporterNodeType)(-1);

            // Did we start with an element?
            if (mTypeStack.Count > 0)
            {
                // The type is read before base.EndNode runs, because after that call the entry for
                // the closing node is no longer the one at the top.
                typeElement = mTypeStack.Peek().Key;
            }

            //Actually close the stack
            base.EndNode();

            //Move the the correct parent
            if (typeElement != (TakeoffExporterNodeType)(-1))
            {
                // Example: closing a Components node moves from the assembly element past the
                // assemblies wrapper, back to the object element, so the next Components node
                // reuses the same wrapper.
                if ((typeElement == TakeoffExporterNodeType.Components) ||
                    (typeElement == TakeoffExporterNodeType.DWFCategory))
                {
                    mCurrentNode = mCurrentNode.ParentNode;
                }
            }
        }



        /// <summary>
        /// Data items are written onto mCurrentNode, so their destination depends on the node last
        /// opened by BeginNode.
        /// </summary>
        protected override void AppendNode(TakeoffExporterNodeDataItem id, object data)
        {
            // Get the current root node
                KeyValuePair<TakeoffExporterNodeType, string> head = mTypeStack.Peek();

            // Write out the data if there's anything to write
            base.AppendNode(id, data);

            // The base still receives null data; only this class's writing is skipped.
            if (data == null)
            {
                return;
            }

            // format the data to a string
            string param = data.ToString();

            // Object and Item cases share attribute names such as qty1 and labor_total. The
            // element they describe tells them apart: the object element, or the assembly element
            // opened by Components. Items with no case here are ignored.
            switch (id)
            {
                case TakeoffExporterNodeDataItem.Path:
                    {
                        // Path is the one item that does not go to the current node; it is written
                        // to the project element under the document root. It is skipped if Root
                        // never created that element.
                        XmlNode projectNode = AutoSelectSingleNode(mXmlDoc.DocumentElement, "project");
                        if (projectNode != null)
                        {
                            SetAttributeString(projectNode as XmlElement, "path", param);
                        }
                    }
                    break;

                // Numeric values go through SetAttributeDouble and unit labels through
                // SetAttributeString, each as the string from ToString.
                case TakeoffExporterNodeDataItem.ObjectComplexity:
                    SetAttributeDouble("complexity", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectIsAutoTakeoff:
                    SetAttributeInt("auto", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyLaborTotalCost:
                    SetAttributeDouble("labor_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyMaterialTotalCost:
                    SetAttributeDouble("material_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblySubcontractorTotalCost:
                    SetAttributeDouble("subcontractor_total", param);
                    break;

                case TakeoffExporterNodeDataItem.AssemblyEquipment:
                    SetAttributeDouble("equipment_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyTotalCost:
                    SetAttributeDouble("overall_total", param);
                    break;

                case TakeoffExporterNodeDataItem.AssemblyTotalTime:
                    SetAttributeDouble("time_total", param);
                    break;

                case TakeoffExporterNodeDataItem.AssemblyTotalTimeUOM:
                    SetAttributeString("time_total_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyQuantity1:
                    SetAttributeDouble("qty1", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyQuantity1UOM:
                    SetAttributeString("qty1_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyQuantity2:
                    SetAttributeDouble("qty2", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyQuantity2UOM:
                    SetAttributeString("qty2_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyFormula:
                    SetAttributeString("formula", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAssemblyFormula2:
                    SetAttributeString("formula2", param);
                    break;

                case TakeoffExporterNodeDataItem.AssemblyHeight:
                    SetAttributeDouble("height", param);
                    break;

                case TakeoffExporterNodeDataItem.AssemblyHeightUOM:
                    SetAttributeString("height_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.AssemblyVolume:
                    SetAttributeDouble("volume", param);
                    break;

                case TakeoffExporterNodeDataItem.AssemblyVolumeUOM:
                    SetAttributeString("volume_uom", param);
                    break;

                // The sheet fields become child elements of the current node, not attributes,
                // unlike every other item here.
                case TakeoffExporterNodeDataItem.ObjectSheetID:
                    SetElement("sheet_id", param, true);
                    break;

                case TakeoffExporterNodeDataItem.ObjectSheetName:
                    SetElement("sheet_name", param, true);
                    break;

                case TakeoffExporterNodeDataItem.SheetStructure:
                    SetElement("sheet_structure", param, true);
                    break;

                case TakeoffExporterNodeDataItem.ObjectCountCount:
                    SetAttributeDouble("count", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectCountCountUOM:
                    SetAttributeString("count_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAreaArea:
                    SetAttributeDouble("area", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAreaAreaUOM:
                    SetAttributeString("area_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAreaPerimeter:
                    SetAttributeDouble("perimeter", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectAreaPerimeterUOM:
                    SetAttributeString("perimeter_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectLinearLength:
                    SetAttributeDouble("length", param);
                    break;

                case TakeoffExporterNodeDataItem.ObjectLinearLengthUOM:
                    SetAttributeString("length_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.MeasurementThickness:
                    SetAttributeDouble("thickness", param);
                    break;

                case TakeoffExporterNodeDataItem.MeasurementThicknessUOM:
                    SetAttributeString("thickness_uom", param);
                    break;

                // The Item cases apply while an assembly element is current; idref is what links
                // that assembly entry to its assembly.
                case TakeoffExporterNodeDataItem.ItemAssemblyId:
                    SetAttributeString("idref", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemAssemblyFormula:
                    SetAttributeString("formula", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemAssemblyFormula2:
                    SetAttributeString("formula2", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemLaborTotalCost:
                    SetAttributeDouble("labor_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemMaterialTotalCost:
                    SetAttributeDouble("material_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemSubcontractorTotalCost:
                    SetAttributeDouble("subcontractor_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemEquipmentTotalCost:
                    SetAttributeDouble("equipment_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemTotalCost:
                    SetAttributeDouble("overall_total", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemQuantity1:
                    SetAttributeDouble("qty1", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemQuantity1UOM:
                    SetAttributeString("qty1_uom", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemQuantity2:
                    SetAttributeDouble("qty2", param);
                    break;

                case TakeoffExporterNodeDataItem.ItemQuantity2UOM:
                    SetAttributeString("qty2_uom", param);
                    break;

                // Property names use the same capitalised Name attribute that BeginNode puts on
                // category elements.
                case TakeoffExporterNodeDataItem.DWFPropertyName:
                    SetAttributeString("Name", param);
                    break;

                case TakeoffExporterNodeDataItem.DWFNativeType:
                    SetAttributeString("type", param);
                    break;

                case TakeoffExporterNodeDataItem.DWFNativeUnits:
                    SetAttributeString("units", param);
                    break;

                case TakeoffExporterNodeDataItem.DWFNativeValue:
                    SetAttributeString("value", param);
                    break;

                // The native value and the display value are both kept, each in its own attribute.
                case TakeoffExporterNodeDataItem.DWFDisplayValue:
                    SetAttributeString("displayValue", param);
                    break;
            }
        }
    }
}
