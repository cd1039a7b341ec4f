/*
 * Builds a template XML document in memory from the host's stream of BeginNode, SendData and
 * EndNode calls, and saves it when Close runs. Prepare must come first to reset the document and
 * all state. A Root node then writes the template element and its entities container, and nested
 * groups, items, components and fields become child elements. mTypeStack records each open node so
 * EndNode knows how far to climb back. Nodes of any other type start a skip depth, mLeftOut, which
 * swallows their whole subtree and all data sent inside it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;

using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.ATT.Properties;

namespace Autodesk.Takeoff.Plugin.ATT
{
    /// <summary>
    /// Exports a template to an ATT file: the XML that TemplateImporterComponentATT reads. Each node
    /// the host opens becomes an element under mCurrentNode, and the data sent for it becomes its
    /// attributes or child elements. Close writes the file.
    /// </summary>
    public class TemplateExporterComponentATT : TakeoffPluginExporterXMLBase
    {
        #region " Fields - Protected "

        /// <summary>
        /// Path given to Prepare; the document is saved there only when Close runs.
        /// </summary>
        protected string mFileName;
        /// <summary>
        /// Null from Prepare until the Root node begins, so Root must come before any group, item
        /// or field.
        /// </summary>
        protected XmlNode mCurrentNode;
        /// <summary>
        /// One entry for each open node, pushed even for skipped nodes, so every EndNode pops the
        /// entry of its own BeginNode; EndNode reads the type to decide whether a component needs
        /// an extra step up.
        /// </summary>
        protected Stack<KeyValuePair<TakeoffExporterNodeType, string>> mTypeStack = new Stack<KeyValuePair<TakeoffExporterNodeType, string>>();

        #endregion

        #region " Constructors "

        public TemplateExporterComponentATT()
        {
        }

        #endregion

        #region " Properties - Public "

        /// <summary>
        /// The name, description and extension of this exporter all come from the plug-in's
        /// resources.
        /// </summary>
        public override string Name
        {
            get { return Resources.STR_AUTODESKTAKEOFFTEMPLATE; }
        }

        public override string FileDescription
        {
            get { return Resources.STR_FILEDESCRIPTION; }
        }

        public override string FileExtension
        {
            get { return Resources.STR_FILEEXTENSION; }
        }

        public override TakeoffPluginComponentType PluginType
        {
            get { return TakeoffPluginComponentType.TemplateExporter; }
        }

        #endregion

        #region " Methods - Public "

        /// <summary>
        /// Starts a new document for the file; nothing is written before Close.
        /// </summary>
        public override void Prepare(string fileName, object options)
        {
            // Resetting every piece of state lets one instance export several files in turn; a
            // stale skip depth or stack from an earlier run would misplace or drop nodes.
            mFileName = fileName;
            mXmlDoc = new XmlDocument();
            mNamespace = null;
            mCurrentNode = null;
            mTypeStack.Clear();
            mLeftOut = 0;
        }

        /// <summary>
        /// Writes the document to the file given to Prepare, then releases it.
        /// </summary>
        public override void Close()
        {
            if (null != mXmlDoc && null != mXmlDoc.DocumentElement)
            {
                // A document with no root element means no Root node was begun, so no file is
                // created.
                mXmlDoc.Save(mFileName);
            }
            // Dispose runs even when nothing was saved.
            Dispose();
        }

        public override void BeginNode(string name, TakeoffExporterNodeType type)
        {
            // The push comes before the skip check so the stack depth always matches the number of
            // EndNode calls still owed.
            mTypeStack.Push(new KeyValuePair<TakeoffExporterNodeType, string>(type, name));
            // Inside a left-out node, nested nodes only deepen the count: a skipped node at depth
            // 1 holding one child makes it 2, and the two EndNode calls bring it back to 0.
            if (mLeftOut > 0)
            {
                mLeftOut++;
                return;
            }
            switch (type)
            {
                case TakeoffExporterNodeType.Root:
                    {
                        // An XmlDocument takes only one document element, so Root may begin only
                        // once per Prepare; entities becomes the parent of the top-level groups
                        // and items.
                        XmlElement root = WriteTemplateHeader(Assembly.GetExecutingAssembly().Location);
                        mCurrentNode = mXmlDoc.CreateElement("entities");
                        root.AppendChild(mCurrentNode);
                    }
                    break;

                case TakeoffExporterNodeType.Group:
                    mCurrentNode = mCurrentNode.AppendChild(mXmlDoc.CreateElement("group"));
                    SetAttributeString("name", name);
                    break;

                case TakeoffExporterNodeType.ItemCount:
                case TakeoffExporterNodeType.ItemLinear:
                case TakeoffExporterNodeType.ItemArea:
                case TakeoffExporterNodeType.ItemVolume:
                case TakeoffExporterNodeType.ItemUndefined:
                    mCurrentNode = mCurrentNode.AppendChild(mXmlDoc.CreateElement("object"));
                    SetAttributeString("name", name);
                    // The type attribute is the enum name without its Item prefix, lower-cased:
                    // ItemLinear gives linear, ItemUndefined gives undefined.
                    SetAttributeString("type", type.ToString().Substring(4).ToLowerInvariant());
                    break;

                // Components share one container per item; EndNode leaves it again.
                case TakeoffExporterNodeType.AssemblyComponentCount:
                case TakeoffExporterNodeType.AssemblyComponentLinear:
                case TakeoffExporterNodeType.AssemblyComponentArea:
                case TakeoffExporterNodeType.AssemblyComponentVolume:
                    {
                        // Finding the existing components child of the item lets the second and
                        // later components of one item share the first container.
                        XmlNode components = mCurrentNode.SelectSingleNode("components");
                        if (null == components)
                        {
                            components = mCurrentNode.AppendChild(mXmlDoc.CreateElement("components"));
                        }
                        // The current node now sits two levels below the item, which is why
                        // EndNode climbs twice for component types.
                        mCurrentNode = components.AppendChild(mXmlDoc.CreateElement("component"));
                    }
                    break;

                case TakeoffExporterNodeType.UserDefinedField:
                    mCurrentNode = mCurrentNode.AppendChild(mXmlDoc.CreateElement("field"));
                    break;

                // The template has no place for other nodes (a project's sheets and objects): they
                // are left out, with what they hold and the data sent for them.
                default:
                    // Set to 1 rather than incremented, because this branch runs only when no skip
                    // is active; no element was created, so mCurrentNode stays where it is.
                    mLeftOut = 1;
                    break;
            }
        }

        /// <summary>
        /// Nothing to do: the data is written as it arrives.
        /// </summary>
        public override void DataSendComplete()
        {
        }

        /// <summary>
        /// Closes the node on top of the stack and moves back to its parent element.
        /// </summary>
        public override void EndNode()
        {
            // Popped before the skip check, so the stack shrinks on every EndNode, matching the
            // push order in BeginNode.
            KeyValuePair<TakeoffExporterNodeType, string> node = mTypeStack.Pop();
            // While skipping, mCurrentNode was never moved, so only the depth is undone.
            if (mLeftOut > 0)
            {
                mLeftOut--;
                return;
            }
            // Each element made in BeginNode is a direct child of the previous current node, so
            // one step up undoes it.
            mCurrentNode = mCurrentNode.ParentNode;
            switch (node.Key)
            {
                case TakeoffExporterNodeType.AssemblyComponentCount:
                case TakeoffExporterNodeType.AssemblyComponentLinear:
                case TakeoffExporterNodeType.AssemblyComponentArea:
                case TakeoffExporterNodeType.AssemblyComponentVolume:
                    // The second step passes the shared container: object > components > component
                    // returns to object.
                    mCurrentNode = mCurrentNode.ParentNode;
                    break;
            }
        }

        /// <summary>
        /// Every overload hands its value to AppendNode as an object, where the runtime type
        /// decides the text form.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, string data)
        {
            AppendNode(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, int data)
        {
            AppendNode(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, double data)
        {
            AppendNode(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, bool data)
        {
            AppendNode(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, object data)
        {
            AppendNode(id, data);
        }

        public override void Dispose()
        {
            base.Dispose();
            // Clearing the node and the stack leaves no reference into the finished document and
            // no open nodes for the next Prepare.
            mCurrentNode = null;
            mTypeStack.Clear();
        }

        #endregion

        #region " Methods - Protected "

        /// <summary>
        /// Starts the document: the XML declaration and the template root, which records the version
        /// of the assembly at assemblyLocation that wrote it.
        /// </summary>
        protected XmlElement WriteTemplateHeader(string assemblyLocation)
        {
            // The declaration is appended before the root element so it heads the saved file.
            mXmlDoc.AppendChild(mXmlDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = mXmlDoc.CreateElement("template");
            // BeginNode passes the executing assembly's location, so the template records the file
            // version of this plug-in.
            SetAttributeString(root, "version", FileVersionInfo.GetVersionInfo(assemblyLocation).FileVersion);
            mXmlDoc.AppendChild(root);
            return root;
        }

        /// <summary>
        /// Sets an attribute of the current node.
        /// </summary>
        protected XmlAttribute SetAttributeString(string name, string value)
        {
            // The cast gives null if the current node is not an element; every node BeginNode
            // creates is an element.
            return SetAttributeString(mCurrentNode as XmlElement, name, value);
        }

        /// <summary>
        /// Sets a number attribute of the current node from its text in the current culture.
        /// </summary>
        protected XmlAttribute SetAttributeDouble(string name, string value)
        {
            return SetAttributeDouble(mCurrentNode as XmlElement, name, value);
        }

        /// <summary>
        /// Sets a whole-number attribute of the current node.
        /// </summary>
        protected XmlAttribute SetAttributeInt(string name, string value)
        {
            return SetAttributeInt(mCurrentNode as XmlElement, name, value);
        }

        /// <summary>
        /// Sets the text of the child element name of the current node. With replace, an existing
        /// child of that name is reused; otherwise a new one is always appended.
        /// </summary>
        protected XmlElement SetElement(string name, string value, bool replace)
        {
            // SelectSingleNode reads name as an XPath relative to the current node, matching its
            // first direct child of that name.
            XmlElement element = replace ? mCurrentNode.SelectSingleNode(name) as XmlElement : null;
            if (null == element)
            {
                element = mXmlDoc.CreateElement(name);
                mCurrentNode.AppendChild(element);
            }
            // InnerText escapes markup characters, so a value such as a<b is kept as text rather
            // than parsed as XML.
            element.InnerText = value;
            return element;
        }

        /// <summary>
        /// Writes one piece of data under the name the importer reads it from.
        /// </summary>
        protected override void AppendNode(TakeoffExporterNodeDataItem id, object data)
        {
            // Null data writes nothing and leaves any earlier value in place; data inside a
            // left-out node is dropped the same way.
            if (null == data || mLeftOut > 0)
            {
                return;
            }
            string value;
            if (data is Color)
            {
                // Colors are stored as their signed ARGB integer: opaque red, FFFF0000, is written
                // as -65536.
                value = ((Color)data).ToArgb().ToString(CultureInfo.InvariantCulture);
            }
            else if (data is Enum)
            {
                // Enums are written by their numeric value rather than their name.
                value = Convert.ToInt32(data).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // The invariant culture gives the same text on every machine: 1.5 is written as
                // 1.5, never 1,5, and true as True.
                value = Convert.ToString(data, CultureInfo.InvariantCulture);
            }

            switch (id)
            {
                // Currency belongs to the whole template, so it goes on one element at the top of
                // the document whatever node is open; DocumentElement is null until Root begins.
                case TakeoffExporterNodeDataItem.Currency:
                    {
                        XmlElement root = mXmlDoc.DocumentElement;
                        XmlElement currency = root.SelectSingleNode("currency") as XmlElement;
                        if (null == currency)
                        {
                            currency = mXmlDoc.CreateElement("currency");
                            // Inserting before the first child puts currency ahead of entities;
                            // the lookup above makes later sends reuse this element.
                            root.InsertBefore(currency, root.FirstChild);
                        }
                        SetAttributeString(currency, "symbol", value);
                    }
                    break;
                case TakeoffExporterNodeDataItem.Remarks:
                    // With replace set, a second Remarks for the same node rewrites the one
                    // remarks element instead of adding another.
                    SetElement("remarks", value, true);
                    break;
                // A field's name and value are child elements of its field element, reused the
                // same way.
                case TakeoffExporterNodeDataItem.UserFieldName:
                    SetElement("name", value, true);
                    break;
                case TakeoffExporterNodeDataItem.UserFieldValue:
                    SetElement("value", value, true);
                    break;
                default:
                    {
                        string attribute;
                        // Ids with no entry are dropped. Count, linear and area data share names
                        // such as height and th_uom, so each item type writes its own data into
                        // the same attribute.
                        if (mAttributeNames.TryGetValue(id, out attribute))
                        {
                            SetAttributeString(attribute, value);
                        }
                    }
                    break;
            }
        }

        #endregion

        #region " Fields - Private "

        /// <summary>
        /// The depth of the open nodes that the template leaves out; 0 when none is open.
        /// </summary>
        private int mLeftOut;

        /// <summary>
        /// The attribute that holds each piece of item, component and entity data.
        /// </summary>
        private static readonly Dictionary<TakeoffExporterNodeDataItem, string> mAttributeNames = new Dictionary<TakeoffExporterNodeDataItem, string>
        {
            { TakeoffExporterNodeDataItem.Name, "name" },
            { TakeoffExporterNodeDataItem.Id, "id" },
            { TakeoffExporterNodeDataItem.WBS, "WBS" },
            { TakeoffExporterNodeDataItem.ItemTimeCost, "time" },
            { TakeoffExporterNodeDataItem.ItemTimeUOM, "time_uom" },
            { TakeoffExporterNodeDataItem.ItemUnitCost, "unit_cost" },
            { TakeoffExporterNodeDataItem.ItemLaborCost, "labor_cost" },
            { TakeoffExporterNodeDataItem.ItemSubcontractorCost, "subcontractor_cost" },
            { TakeoffExporterNodeDataItem.ItemEquipmentCost, "equip_cost" },
            { TakeoffExporterNodeDataItem.ItemBaseQuantityIndex, "base_qty" },
            { TakeoffExporterNodeDataItem.ItemTimeQuantityIndex, "time_qty" },
            { TakeoffExporterNodeDataItem.ItemMaterialQuantityIndex, "material_qty" },
            { TakeoffExporterNodeDataItem.ItemLaborQuantityIndex, "labor_qty" },
            { TakeoffExporterNodeDataItem.ItemSubcontractorQuantityIndex, "subcontractor_qty" },
            { TakeoffExporterNodeDataItem.ItemEquipmentQuantityIndex, "equip_qty" },
            { TakeoffExporterNodeDataItem.ItemColor, "color" },
            { TakeoffExporterNodeDataItem.ItemQuantity1Type, "qty1_type" },
            { TakeoffExporterNodeDataItem.ItemQuantity1UOM, "qty1_uom" },
            { TakeoffExporterNodeDataItem.ItemQuantity2Type, "qty2_type" },
            { TakeoffExporterNodeDataItem.ItemQuantity2UOM, "qty2_uom" },
            { TakeoffExporterNodeDataItem.ItemCountSymbol, "symbol" },
            { TakeoffExporterNodeDataItem.ItemCountSymbolSize, "symbol_size" },
            { TakeoffExporterNodeDataItem.ItemCountLength, "length" },
            { TakeoffExporterNodeDataItem.ItemCountLengthUOM, "len_uom" },
            { TakeoffExporterNodeDataItem.ItemCountHeight, "height" },
            { TakeoffExporterNodeDataItem.ItemCountHeightUOM, "ht_uom" },
            { TakeoffExporterNodeDataItem.ItemCountThickness, "thickness" },
            { TakeoffExporterNodeDataItem.ItemCountThicknessUOM, "th_uom" },
            { TakeoffExporterNodeDataItem.ItemLinearHeight, "height" },
            { TakeoffExporterNodeDataItem.ItemLinearHeightUOM, "ht_uom" },
            { TakeoffExporterNodeDataItem.ItemLinearThickness, "thickness" },
            { TakeoffExporterNodeDataItem.ItemLinearThicknessUOM, "th_uom" },
            { TakeoffExporterNodeDataItem.ItemAreaThickness, "thickness" },
            { TakeoffExporterNodeDataItem.ItemAreaThicknessUOM, "th_uom" },
            { TakeoffExporterNodeDataItem.ItemAreaHatch, "hatch" },
            { TakeoffExporterNodeDataItem.ItemAreaAngle, "angle" },
            { TakeoffExporterNodeDataItem.ItemAreaScale, "scale" },
            { TakeoffExporterNodeDataItem.ItemAssemblyId, "idref" },
            { TakeoffExporterNodeDataItem.ItemAssemblyFormula, "formula" },
            { TakeoffExporterNodeDataItem.ItemAssemblyUnits, "units" },
            { TakeoffExporterNodeDataItem.ItemAssemblyFormula2, "formula2" },
            { TakeoffExporterNodeDataItem.ItemAssemblyUnits2, "units2" },
        };

        #endregion
    }
}
