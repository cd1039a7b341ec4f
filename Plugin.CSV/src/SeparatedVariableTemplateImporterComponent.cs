/*
 * Turns a separated-value template file into groups, items, components and user fields of the
 * host's template import model, with subclasses supplying the separator. Validate only checks the
 * first row. Prepare parses the whole file into a CSVImporterDocument tree held in mImporterDoc,
 * and Import walks that tree depth-first, so it depends on a successful Prepare. Groups recurse
 * through ImportGroup, while ImportObject builds each item and then adds its component and field
 * children. The string converters turn blank or malformed cells into zero.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Plugin.CSV
{
    /// <summary>
    /// The base class for importing separated variable files.
    /// </summary>
    public abstract class SeparatedVariableTemplateImporterComponent : TakeoffPluginTemplateImporter
    {
        #region Member
        /// <summary>
        /// Prefix for names given to field rows that have no Object or Item name; ImportUserFields
        /// appends " #n".
        /// </summary>
        private const string STR_USER_DEFINED = "User Defined";
        /// <summary>
        /// Parse result of the last successful Prepare; null before it, after a failed Prepare and
        /// after Dispose.
        /// </summary>
        private CSVImporterDocument mImporterDoc;
        private string mErrorMsg = string.Empty;
        #endregion

        #region Properity
        /// <summary>
        /// Gets the separator.
        /// </summary>
        /// <value>The separator.</value>
        public abstract string Separator { get; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when the first row matches the expected pattern. An IOException
        /// propagates, while any other exception gives false.
        /// </summary>
        public override bool Validate(string fileName)
        {
            try
            {
                CSVImporterDocument importerDoc = new CSVImporterDocument(Separator);
                if (!importerDoc.Validate(fileName))
                {
                    mErrorMsg = importerDoc.ErrorMsg;
                }
                else
                {
                    return true;
                }
            }
            catch (System.IO.IOException io)
            {
                throw io;
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        /// <summary>
        /// Prepare to import data.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="options">The options.</param>
        public override void Prepare(string fileName, object options)
        {
            try
            {
                // A new document for each call, so no object ids or group paths carry over from an
                // earlier file.
                this.mImporterDoc = new CSVImporterDocument(Separator);
                this.mImporterDoc.TranslateCSVDocument(fileName);
            }
            catch (Exception)
            {
                // A parse failure is rethrown as a plain Exception with the document's message,
                // and the partly built tree is dropped.
                if (!string.IsNullOrEmpty(this.mImporterDoc.ErrorMsg))
                {
                    mErrorMsg = this.mImporterDoc.ErrorMsg;
                }
                else
                {
                    mErrorMsg = "";
                }

                this.mImporterDoc = null;

                throw new Exception(mErrorMsg);
            }
        }

        /// <summary>
        /// Imports the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="root">The root that receives the imported groups and items.</param>
        public override void Import(string fileName, TakeoffTemplateImportRoot root)
        {
            // Only groups and items directly under the root are imported; components and fields
            // attached to the root are not.
            CSVImporterNode rootNode = this.mImporterDoc.DocumentNode;
            foreach (CSVImporterNode child in rootNode.Children)
            {
                CSVImporterNode node = child as CSVImporterNode;
                if (node != null)
                {
                    if (node.NodeType == NodeType.Group)
                    {
                        ImportGroup(root, node);
                    }
                    else if (node.NodeType == NodeType.Item)
                    {
                        ImportObject(root, node);
                    }
                }
            }
        }

        /// <summary>
        /// Close importing and release all of loaded resource.
        /// </summary>
        public override void Close()
        {
            this.Dispose();
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public override void Dispose()
        {
            this.mImporterDoc = null;
            this.mErrorMsg = string.Empty;
        }
        #endregion

        #region Private Methods


        /// <summary>
        /// Appends the new group to its parent before importing its fields and children. WBS and
        /// Remarks are null when their cells are blank.
        /// </summary>
        private void ImportGroup(TakeoffTemplateImportGroup group, CSVImporterNode node)
        {
            string name = node.Name;
            TakeoffTemplateImportGroup newGroup = new TakeoffTemplateImportGroup();
            newGroup.Name = name;
            newGroup.WBS = node.GetAttributeValue("WBS");
            newGroup.Remarks = node.GetAttributeValue("Remarks");

            group.AppendGroup(newGroup);

            ImportUserFields(newGroup, node);
            foreach (CSVImporterNode child in node.Children)
            {
                try
                {
                    CSVImporterNode childNode = child as CSVImporterNode;

                    if (childNode != null)
                    {
                        if (childNode.NodeType == NodeType.Group)
                        {
                            ImportGroup(newGroup, childNode);
                        }
                        else if (childNode.NodeType == NodeType.Item)
                        {
                            ImportObject(newGroup, childNode);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Maps an item node to the import class chosen by its subtype. A subtype other than Count,
        /// Linear, Area, Volume or Undefined produces nothing, and that node's components and
        /// fields are not imported either.
        /// </summary>
        private void ImportObject(TakeoffTemplateImportGroup group, CSVImporterNode node)
        {
            string name = node.Name;
            string id = node.GetAttributeValue("Id");
            string subtype = node.GetAttributeValue("Subtype");

            if (subtype == null)
            {
                subtype = node.GetAttributeValue("Subtype/Value");
            }

            string time = node.GetAttributeValue("Time");
            string material = node.GetAttributeValue("Mtl_Cost");
            string labor = node.GetAttributeValue("Lbr_Cost");
            string sub = node.GetAttributeValue("Subcontractor_Cost");
            string equipment = node.GetAttributeValue("Eqp_Cost");
            string baseQty = node.GetAttributeValue("BaseQty");
            // BaseQty defaults to "0", and each per-cost quantity index below falls back to
            // BaseQty. Example: BaseQty 1 with an empty Mtl_Qty gives mtlQty "1", which
            // ConvertIndexString2QuantityType maps to Quantity2.
            if (String.IsNullOrEmpty(baseQty))
            {
                baseQty = "0";
            }
            string timeQty = node.GetAttributeValue("Time_Qty");
            if (String.IsNullOrEmpty(timeQty))
            {
                timeQty = baseQty;
            }
            string mtlQty = node.GetAttributeValue("Mtl_Qty");
            if (String.IsNullOrEmpty(mtlQty))
            {
                mtlQty = baseQty;
            }
            string lborQty = node.GetAttributeValue("Lbr_Qty");
            if (String.IsNullOrEmpty(lborQty))
            {
                lborQty = baseQty;
            }
            string subQty = node.GetAttributeValue("Subcontractor_Qty");
            if (String.IsNullOrEmpty(subQty))
            {
                subQty = baseQty;
            }
            string eqpQty = node.GetAttributeValue("Eqp_Qty");
            if (String.IsNullOrEmpty(eqpQty))
            {
                eqpQty = baseQty;
            }
            string color = node.GetAttributeValue("Color");
            string remarks = node.GetAttributeValue("Remarks");
            string wbs = node.GetAttributeValue("WBS");

            TakeoffTemplateImportItem newObject = null;
            if (subtype == "Count")
            {
                TakeoffTemplateImportCountItem importObject = new TakeoffTemplateImportCountItem();
                importObject.Symbol = StringToInt16(node.GetAttributeValue("Symbol"));
                importObject.SymbolSize = StringToInt16(node.GetAttributeValue("Symbol_Size"));
                // Count items take their length from Length and Len_UOM when the Length cell is
                // filled, otherwise from Width and Wi_UOM.
                if (node.GetAttributeValue("Length") != null)
                {
                    importObject.Length = StringToDouble(node.GetAttributeValue("Length"));
                    importObject.LengthUOM = node.GetAttributeValue("Len_UOM");
                }
                else
                {
                    importObject.Length = StringToDouble(node.GetAttributeValue("Width"));
                    importObject.LengthUOM = node.GetAttributeValue("Wi_UOM");
                }
                importObject.Height = StringToDouble(node.GetAttributeValue("Height"));
                importObject.Thickness = StringToDouble(node.GetAttributeValue("Thickness"));
                importObject.HeightUOM = node.GetAttributeValue("Ht_UOM");
                importObject.ThicknessUOM = node.GetAttributeValue("Th_UOM");
                newObject = importObject;
            }
            else if (subtype == "Linear")
            {
                TakeoffTemplateImportLinearItem importObject = new TakeoffTemplateImportLinearItem();
                importObject.Height = StringToDouble(node.GetAttributeValue("Height"));
                importObject.Thickness = StringToDouble(node.GetAttributeValue("Thickness"));
                importObject.HeightUOM = node.GetAttributeValue("Ht_UOM");
                importObject.ThicknessUOM = node.GetAttributeValue("Th_UOM");
                newObject = importObject;
            }
            else if (subtype == "Area")
            {
                TakeoffTemplateImportAreaItem importObject = new TakeoffTemplateImportAreaItem();
                importObject.Thickness = StringToDouble(node.GetAttributeValue("Thickness"));
                importObject.ThicknessUOM = node.GetAttributeValue("Th_UOM");
                importObject.Hatch = node.GetAttributeValue("Hatch");
                importObject.Angle = StringToDouble(node.GetAttributeValue("Angle"));
                importObject.Scale = StringToDouble(node.GetAttributeValue("Scale"));
                newObject = importObject;
            }
            else if (subtype == "Volume")
            {
                TakeoffTemplateImportVolumeItem importObject = new TakeoffTemplateImportVolumeItem();
                newObject = importObject;
            }
            else if (subtype == "Undefined")
            {
                TakeoffTemplateImportUndefinedItem importObject = new TakeoffTemplateImportUndefinedItem();
                newObject = importObject;
            }

            if (null != newObject)
            {
                newObject.Name = name;
                newObject.WBS = wbs;
                newObject.Remarks = remarks;
                newObject.Id = id;
                newObject.TimeCost = StringToDouble(time);
                newObject.TimeUom = node.GetAttributeValue("Time_UOM");
                newObject.UnitCost = StringToDouble(material);
                newObject.LaborCost = StringToDouble(labor);
                newObject.SubcontractorCost = StringToDouble(sub);
                newObject.EquipmentCost = StringToDouble(equipment);
                newObject.TimeQuantityIndex = ConvertIndexString2QuantityType(timeQty);
                newObject.MaterialQuantityIndex = ConvertIndexString2QuantityType(mtlQty);
                newObject.LaborQuantityIndex = ConvertIndexString2QuantityType(lborQty);
                newObject.SubcontractorQuantityIndex = ConvertIndexString2QuantityType(subQty);
                newObject.EquipmentQuantityIndex = ConvertIndexString2QuantityType(eqpQty);
                // Quantity1 is used unless the numeric BaseQty, cast to the enum, equals
                // Quantity2.
                newObject.BaseQuantityIndex = TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity1;
                short baseQuantityInt = StringToInt16(baseQty);
                if (TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity2 == (TakeoffTemplateImportItem.BaseQuantityIndexType)baseQuantityInt)
                    newObject.BaseQuantityIndex = (TakeoffTemplateImportItem.BaseQuantityIndexType)baseQuantityInt;
                // Color is a signed 32-bit ARGB integer split into its four bytes. Example:
                // -16776961 (0xFF0000FF) gives alpha 255, red 0, green 0, blue 255. A blank cell
                // gives 0, which is fully transparent black. Masking with the uint 0xFF000000
                // widens the int to long, so the shifted alpha stays within 0 to 255.
                int nColor = this.StringToInt32(color);
                int alpha = (int)((nColor & 0xFF000000) >> 24);
                int red = (nColor & 0x00FF0000) >> 16;
                int green = (nColor & 0x0000FF00) >> 8;
                int blue = (nColor & 0x000000FF);
                newObject.Color = System.Drawing.Color.FromArgb(alpha, red, green, blue);

                string type1 = node.GetAttributeValue("Qty1_Type");
                string uom1 = node.GetAttributeValue("Qty1_UOM");
                // Quantity types and units are set only when given, so blank cells keep the values
                // the import item starts with.
                if (!String.IsNullOrEmpty(type1))
                {
                    newObject.Quantity1Type = type1;
                }
                if (!String.IsNullOrEmpty(uom1))
                {
                    newObject.QuantityUOM1 = uom1;
                }
                string type2 = node.GetAttributeValue("Qty2_Type");
                string uom2 = node.GetAttributeValue("Qty2_UOM");
                if (!String.IsNullOrEmpty(type2))
                {
                    newObject.Quantity2Type = type2;
                }
                if (!String.IsNullOrEmpty(uom2))
                {
                    newObject.QuantityUOM2 = uom2;
                }

                // The item is appended first, and its components and fields are then added to it.
                group.AppendItem(newObject);
                ImportAssemblies(newObject, node);
                ImportUserFields(newObject, node);
            }
        }


        /// <summary>
        /// Adds each Assembly child as a component; field children are handled by ImportUserFields.
        /// </summary>
        private void ImportAssemblies(TakeoffTemplateImportItem importObject, CSVImporterNode node)
        {
            foreach (CSVImporterNode child in node.Children)
            {
                CSVImporterNode childNode = child as CSVImporterNode;
                if (childNode != null)
                {
                    if (childNode.NodeType == NodeType.Assembly)
                    {
                        ImportAssembly(importObject, childNode);
                    }
                }
            }
        }

        /// <summary>
        /// Imports each Field child as a user field in two passes. The first pass collects explicit
        /// Object or Item names. The second gives each unnamed field "User Defined #n" with the
        /// smallest n not already listed, writes that name back as the node's Object, and adds it
        /// to the list. Example: with an explicit "User Defined #1" present, two unnamed fields
        /// become #2 and #3.
        /// </summary>
        private void ImportUserFields(TakeoffTemplateImportEntity importEntity, CSVImporterNode node)
        {
            IList<string> objectNameList = new List<string>();
            bool includeField = false;
            foreach (CSVImporterNode child in node.Children)
            {
                CSVImporterNode childNode = child as CSVImporterNode;
                if (childNode != null)
                {
                    if (childNode.NodeType == NodeType.Field)
                    {
                        includeField = true;
                        string objectName = childNode.GetAttributeValue("Object") ?? childNode.GetAttributeValue("Item");
                        if (null != objectName && String.Empty != objectName.Trim())
                        {
                            objectNameList.Add(objectName);
                        }
                    }
                }
            }

            if (includeField)
            {
                foreach (CSVImporterNode child in node.Children)
                {
                    CSVImporterNode childNode = child as CSVImporterNode;
                    if (childNode != null)
                    {
                        if (childNode.NodeType == NodeType.Field)
                        {
                            string objectName = childNode.GetAttributeValue("Object") ?? childNode.GetAttributeValue("Item");
                            if (null == objectName || String.Empty == objectName.Trim())
                            {
                                int serialNo = 1;
                                objectName = String.Format("{0} #{1}", STR_USER_DEFINED, serialNo);
                                if (objectNameList.Contains(objectName))
                                {
                                    while (objectNameList.Contains(objectName))
                                    {
                                        objectName = String.Format("{0} #{1}", STR_USER_DEFINED, ++serialNo);
                                    }
                                }
                                objectNameList.Add(objectName);
                                childNode.SetAttributeValue("Object", objectName);
                            }
                            ImportUserField(importEntity, childNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both the component's ItemId and its key in AddComponent are the IdRef from the object
        /// map, which is null when the referenced object never appeared in the file.
        /// </summary>
        private void ImportAssembly(TakeoffTemplateImportItem impObject, CSVImporterNode node)
        {
            TakeoffTemplateImportComponent impComp = new TakeoffTemplateImportComponent();
            impComp.Formula = node.GetAttributeValue("Formula");
            impComp.Units = node.GetAttributeValue("Units");
            impComp.Formula2 = node.GetAttributeValue("Formula2");
            impComp.Units2 = node.GetAttributeValue("Units2");
            impComp.ItemId = node.GetAttributeValue("IdRef");

            impObject.AddComponent(node.GetAttributeValue("IdRef"), impComp);
        }

        private void ImportUserField(TakeoffTemplateImportEntity impEntity, CSVImporterNode node)
        {
            string objName = node.GetAttributeValue("Object") ?? node.GetAttributeValue("Item");
            // Field rows keep their value in the Subtype/Value column.
            string value = node.GetAttributeValue("Subtype/Value");
            TakeoffTemplateImportItemField impField = new TakeoffTemplateImportItemField(value);

            impEntity.AddUserField(objName, impField);
        }

        /// <summary>
        /// Maps the index text: "1" gives Quantity2, "2" gives One, "3" gives Hours, and anything
        /// else, including "0" or blank, gives Quantity1.
        /// </summary>
        private TakeoffTemplateImportItem.BaseQuantityIndexType ConvertIndexString2QuantityType(string indexString)
        {
            TakeoffTemplateImportItem.BaseQuantityIndexType retValue = TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity1;
            if ("1" == indexString)
            {
                retValue = TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity2;
            }
            else if ("2" == indexString)
            {
                retValue = TakeoffTemplateImportItem.BaseQuantityIndexType.One;
            }
            else if ("3" == indexString)
            {
                retValue = TakeoffTemplateImportItem.BaseQuantityIndexType.Hours;
            }

            return retValue;
        }
        /// <summary>
        /// Returns 0 for blank text or text that fails to parse; double.Parse reads numbers in the
        /// current culture's format.
        /// </summary>
        private double StringToDouble(string str)
        {
            double result = 0;

            if (String.IsNullOrEmpty(str)) { return result; }
            try { result = double.Parse(str); }
            catch (ArgumentNullException) { }
            catch (FormatException) { }

            return result;
        }

        /// <summary>
        /// Returns 0 for blank or non-numeric text. An OverflowException from Convert.ToInt32 is
        /// not among the caught exceptions, so out-of-range text reaches the caller.
        /// </summary>
        private int StringToInt32(string str)
        {
            int result = 0;

            if (String.IsNullOrEmpty(str)) { return result; }
            try { result = Convert.ToInt32(str); }
            catch (ArgumentNullException) { }
            catch (FormatException) { }

            return result;
        }

        /// <summary>
        /// Returns 0 for blank or non-numeric text. Text outside -32768 to 32767 makes
        /// Convert.ToInt16 throw OverflowException, which is not caught here.
        /// </summary>
        private short StringToInt16(string str)
        {
            short result = 0;

            if (String.IsNullOrEmpty(str)) { return result; }
            try { result = Convert.ToInt16(str); }
            catch (ArgumentNullException) { }
            catch (FormatException) { }

            return result;
        }
        #endregion
    }
}
