/*
 * Reads an XML template file into the takeoff import tree. Validate checks the file's outer shape,
 * Prepare loads the document and resets the per-run state, and Import walks the entities element,
 * recursing through nested groups and building one item per object or item element. Prepare must
 * succeed before Import, because Import reads the loaded document and the two path lists that
 * Prepare sets up. Close or Dispose clears that state. The metric flag passed to Prepare changes
 * what a missing attribute reads as through the GetAttributeValue override.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.ATT.Properties;

namespace Autodesk.Takeoff.Plugin.ATT
{
    public class TemplateImporterComponentATT : TakeoffPluginTemplateImporterXMLBase
    {
        #region " Fields - Private "

        /// <summary>
        /// Holds the backslash-joined WBS path of each group seen in the current import; a repeated
        /// path is not added again and raises no error.
        /// </summary>
        private List<string> mGroupPathList;
        /// <summary>
        /// Holds the backslash-joined WBS path of each object seen in the current import; a
        /// repeated path makes ImportObject throw, so two objects with the same WBS under the same
        /// group path are rejected.
        /// </summary>
        private List<string> mObjectPathList;
        /// <summary>
        /// Holds the message of the last exception thrown by ImportObject; Dispose resets it to
        /// empty.
        /// </summary>
        private string mErrorMsg = string.Empty;
        /// <summary>
        /// Set from the options passed to Prepare; when true, GetAttributeValue returns "m" for
        /// most missing attributes.
        /// </summary>
        private bool isMetric;
        #endregion

        #region " Constructors "

        /// <summary>
        /// No state is built here; the document and the path lists are created by Prepare.
        /// </summary>
        public TemplateImporterComponentATT()
        {
        }

        #endregion

        #region " Properties - Public "

        /// <summary>
        /// The display name, file extension and description all come from the assembly's resource
        /// strings.
        /// </summary>
        public override string Name
        {
            get { return Resources.STR_AUTODESKTAKEOFFTEMPLATE; }
        }

        public override string FileExtension
        {
            get { return Resources.STR_FILEEXTENSION; }
        }

        public override string FileDescription
        {
            get { return Resources.STR_FILEDESCRIPTION; }
        }

        #endregion

        #region " Methods - Public "

        /// <summary>Check weather a file is a valid ATT file</summary>
        /// <param name="fileName">Name of the file to check</param>
        /// <returns>True if valid false otherwise</returns>
        public override bool Validate(string fileName)
        {
            // Only XML parse errors are caught and turned into false; an I/O error, such as a
            // missing file, propagates to the caller.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Clearing the resolver stops the loader from fetching external DTDs or entities
                // that the file refers to.
                xmlDoc.XmlResolver = null;
                // The second argument lets the reader take the encoding from a byte order mark
                // when one is present.
                System.IO.StreamReader fileStream = new System.IO.StreamReader(fileName, true);

                using (fileStream) { xmlDoc.Load(fileStream); }
                XmlElement xmlRoot = xmlDoc.DocumentElement;
                // A valid file needs a root named template with at least one direct child named
                // entities; for example, <template><entities/></template> passes, while an
                // entities element nested one level deeper does not.
                if (xmlRoot == null || xmlRoot.Name != "template")
                {
                    return false;
                }

                foreach (XmlNode node in xmlRoot.ChildNodes)
                {
                    if (node.Name == "entities")
                    {
                        return true;
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
                // Do nothing
            }
            return false;
        }

        /// <summary>Prepare the file for the import</summary>
        /// <param name="fileName">Name of the file to import</param>
        /// <param name="options">Options to request from the user</param>
        public override void Prepare(string fileName, object options)
        {
            try
            {
                mXmlDoc = new XmlDocument();
                mXmlDoc.XmlResolver = null;
                System.IO.StreamReader fileStream = new System.IO.StreamReader(fileName, true);

                using (fileStream) { mXmlDoc.Load(fileStream); }

                // The path lists are reused when present and recreated when Dispose has nulled
                // them, so each Prepare starts duplicate checking from empty.
                if (null != mGroupPathList)
                {
                    mGroupPathList.Clear();
                }
                else
                {
                    mGroupPathList = new List<string>();
                }

                if (null != mObjectPathList)
                {
                    mObjectPathList.Clear();
                }
                else
                {
                    mObjectPathList = new List<string>();
                }

                // options must be a boxed bool; any other value makes the unboxing cast throw, and
                // that exception is not caught here.
                isMetric = (bool)options;
            }
            catch (XmlException)
            {
                // On a parse error the document is dropped; Import dereferences mXmlDoc, so it
                // must only follow a Prepare that loaded successfully.
                mXmlDoc = null;
            }
        }

        /// <summary>Imports the prepared document into the given root.</summary>
        /// <param name="fileName">The name of the file as a string</param>
        /// <param name="root">Root of the document</param>
        public override void Import(string fileName, TakeoffTemplateImportRoot root)
        {
            // The root records the source path before any children are added.
            root.Path = fileName;

            // Get document root
            XmlElement xmlRoot = mXmlDoc.DocumentElement;

            // Only a direct currency child is read; without one, the root keeps the currency it
            // already has.
            XmlElement currency = xmlRoot.SelectSingleNode("./currency") as XmlElement;
            if (currency != null)
            {
                root.TemplateCurrency = GetAttributeValue(currency, "symbol", false);
            }

            XmlElement entities = xmlRoot.SelectSingleNode("./entities") as XmlElement;

            if (entities != null)
            {
                // Only element children are processed, in document order; text, comments and
                // unknown element names are skipped, and object and item are handled the same way.
                foreach (XmlNode node in entities.ChildNodes)
                {
                    if (typeof(XmlElement) == node.GetType())
                    {
                        if (node.Name == "group")
                        {
                            ImportGroup(root, node as XmlElement);
                        }
                        else if (node.Name == "object" || node.Name == "item")
                        {
                            ImportObject(root, node as XmlElement);
                        }
                    }
                }
            }
        }

        /// <summary>Cleans up resources</summary>
        public override void Close()
        {
            // Close and Dispose do the same work; after either one, Prepare must run again before
            // another Import.
            Dispose();
        }

        /// <summary>Cleans up resources</summary>
        public override void Dispose()
        {
            mXmlDoc = null;
            mErrorMsg = string.Empty;
            mGroupPathList = null;
            mObjectPathList = null;
        }

        #endregion

        #region " Methods - Protected "

        /// <summary>
        /// Builds one group from the element, appends it to the given parent, then recurses into
        /// its child groups and objects so that the imported tree mirrors the XML nesting.
        /// </summary>
        protected void ImportGroup(TakeoffTemplateImportGroup group, XmlElement element)
        {
            // Required attributes
            string WBSofGroup = GetAttributeValue(element, "WBS", false);

            // Required attributes
            string nameOfGrp = GetAttributeValue(element, "name", false);
            // The path prepends the WBS of each ancestor except the top entity, the one with no
            // parent; for example, WBS 02 under a group with WBS 01 directly under the root gives
            // 01\02. An empty ancestor WBS still adds a separator.
            string groupPath = WBSofGroup;
            for (TakeoffTemplateImportEntity parentEntity = group; null != parentEntity.Parent; parentEntity = parentEntity.Parent)
            {
                groupPath = parentEntity.WBS + @"\" + groupPath;
            }

            // Empty paths are never stored, and a path already in the list is skipped without
            // error.
            if (!mGroupPathList.Contains(groupPath) && !string.IsNullOrEmpty(groupPath))
            {
                mGroupPathList.Add(groupPath);
            }

            TakeoffTemplateImportGroup currGroup = new TakeoffTemplateImportGroup();

            currGroup.Id = GetAttributeValue(element, "id", false); ;
            currGroup.Name = nameOfGrp;
            currGroup.WBS = WBSofGroup;
            currGroup.Remarks = GetElementValue(element, "remarks", false);
            ImportUserFields(currGroup, element);
            // The group is attached to its parent before its children are read, so each child
            // finds a parent chain that leads up to the root when it builds its own path.
            group.AppendGroup(currGroup);

            // Iterate through sub-nodes
            foreach (XmlNode node in element.ChildNodes)
            {
                if (typeof(XmlElement) == node.GetType())
                {
                    if (node.Name == "group")
                    {
                        ImportGroup(currGroup, node as XmlElement);
                    }
                    else if (node.Name == "object" || node.Name == "item")
                    {
                        ImportObject(currGroup, node as XmlElement);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one item of the kind named by the type attribute, checks that its WBS path is
        /// unique, fills in the common cost, quantity and color data, appends the item to the
        /// group, and then imports its components.
        /// </summary>
        protected void ImportObject(TakeoffTemplateImportGroup group, XmlElement element)
        {
            // Required attributes
            string WBSofObject = GetAttributeValue(element, "WBS", false);
            string nameOfObj = GetAttributeValue(element, "name", false);
            // Not required
            string type = GetAttributeValue(element, "type");	// count, linear, area, volume, undefined
            // Check that we know this object type
            if (type != "count" && type != "linear" && type != "area" && type != "volume" && type != "undefined")
            {
                // Any type other than the five exact lowercase names, including a different case
                // such as Count, stops the whole import with an exception whose message is empty;
                // this happens before the object's path is registered.
                mErrorMsg = "";
                throw new Exception(mErrorMsg);
            }

            // The group path is the group's own WBS with each non-empty ancestor WBS prepended,
            // stopping below the root. Example: an object with WBS 03 in group 02, which sits in
            // group 01 under the root, gets groupPath 01\02 and objectPath 01\02\03.
            string groupPath = group.WBS;
            TakeoffTemplateImportEntity topGroup = group;

            if (null != topGroup.Parent)
            {
                topGroup = group.Parent;
                while (topGroup.Parent != null)
                {
                    if (!string.IsNullOrEmpty(topGroup.WBS))
                    {
                        groupPath = topGroup.WBS + @"\" + groupPath;
                    }
                    topGroup = topGroup.Parent;
                }
            }

            string objectPath = WBSofObject;
            if (!string.IsNullOrEmpty(groupPath))
            {
                objectPath = groupPath + @"\" + WBSofObject;
            }

            // A non-empty path already in the list aborts the import, and the message names only
            // the object's own WBS. When the group path and the object's WBS are both empty, there
            // is no path and the check is skipped.
            if (!string.IsNullOrEmpty(objectPath))
            {
                if (!mObjectPathList.Contains(objectPath))
                {
                    mObjectPathList.Add(objectPath);
                }
                else
                {
                    mErrorMsg = "The following object appears more than once with the same parent \n" + WBSofObject;
                    throw new Exception(mErrorMsg);
                }
            }

            // Only the first components child is used; its component elements are read after the
            // item has been appended.
            XmlNode xmlAssembly = element.SelectSingleNode("./components");
            XmlElement xmlAssemblyElement = xmlAssembly as XmlElement;

            string idOfItem = GetAttributeValue(element, "id");

            // Optional attributes
            string strTime = GetAttributeValue(element, "time", false);		// default handled by CTakeoffTemplateImportItem
            string strUnitCost = GetAttributeValue(element, "unit_cost", false);	// default handled by CTakeoffTemplateImportItem
            string strLaborCost = GetAttributeValue(element, "labor_cost", false);		// default handled by CTakeoffTemplateImportItem
            string strSubContCost = GetAttributeValue(element, "subcontractor_cost", false);	// default handled by CTakeoffTemplateImportItem
            string strEquipCost = GetAttributeValue(element, "equip_cost", false);		// default handled by CTakeoffTemplateImportItem

            string strBaseQtyIndex = GetAttributeValue(element, "base_qty", false);			// default handled by CTakeoffTemplateImportItem
            // Each per-cost quantity index falls back to the base_qty string when its own
            // attribute is missing, so outside metric mode base_qty="1" on its own makes all five
            // indexes Quantity2.
            string strTimeQtyIndex = GetAttributeValue(element, "time_qty", strBaseQtyIndex, false);	// default handled by CTakeoffTemplateImportItem
            string strMatlQtyIndex = GetAttributeValue(element, "material_qty", strBaseQtyIndex, false);	// default handled by CTakeoffTemplateImportItem
            string strLaborQtyIndex = GetAttributeValue(element, "labor_qty", strBaseQtyIndex, false);	// default handled by CTakeoffTemplateImportItem
            string strSubContQtyIndex = GetAttributeValue(element, "subcontractor_qty", strBaseQtyIndex, false);// default handled by CTakeoffTemplateImportItem
            string strEquipQtyIndex = GetAttributeValue(element, "equip_qty", strBaseQtyIndex, false); // default handled by CTakeoffTemplateImportItem
            string strColor = GetAttributeValue(element, "color", false);		// default handled by CTakeoffTemplateImportItem

            string remarks = GetElementValue(element, "remarks", false);

            // The numbers of elements depends on the type of the object

            TakeoffTemplateImportItem currObject = null;

            if (type == "count")
            {
                TakeoffTemplateImportCountItem countObject = new TakeoffTemplateImportCountItem();

                // Required attributes
                countObject.Symbol = StringToInt16(GetAttributeValue(element, "symbol", false));

                // Optional attributes
                countObject.SymbolSize = StringToInt32(GetAttributeValue(element, "symbol_size", "8", false));
                // Because the override returns "m" for a missing attribute in metric mode, this
                // probe is non-null there, so the width fallback only runs when isMetric is false.
                if (null != GetAttributeValue(element, "length", (string)null, false))
                {
                    countObject.Length = StringToDouble(GetAttributeValue(element, "length", false));     // has a default0
                    countObject.LengthUOM = GetAttributeValue(element, "len_uom", "in", false);
                }
                else
                {
                    // the data has width not length
                    countObject.Length = StringToDouble(GetAttributeValue(element, "width", false));
                    countObject.LengthUOM = GetAttributeValue(element, "wi_uom", "in", false);
                }

                countObject.Height = StringToDouble(GetAttributeValue(element, "height", false));     // has a default
                countObject.Thickness = StringToDouble(GetAttributeValue(element, "thickness", false));     // has a default
                countObject.HeightUOM = GetAttributeValue(element, "ht_uom", "in", false);
                countObject.ThicknessUOM = GetAttributeValue(element, "th_uom", "in", false);

                currObject = countObject;
            }
            else if (type == "linear")
            {
                TakeoffTemplateImportLinearItem linearObject = new TakeoffTemplateImportLinearItem();

                // Optional attributes
                linearObject.Height = StringToDouble(GetAttributeValue(element, "height", false));				// default handled by CTakeoffTemplateImportLinearItem
                linearObject.Thickness = StringToDouble(GetAttributeValue(element, "thickness", false));			// default handled by CTakeoffTemplateImportLinearItem
                linearObject.HeightUOM = GetAttributeValue(element, "ht_uom", "in", false);				// CTakeoffTemplateImportLinearItem has base default
                linearObject.ThicknessUOM = GetAttributeValue(element, "th_uom", "in", false);	// CTakeoffTemplateImportLinearItem has base default

                currObject = linearObject;
            }
            else if (type == "area")
            {
                TakeoffTemplateImportAreaItem areaObject = new TakeoffTemplateImportAreaItem();

                // Optional attributes
                areaObject.Thickness = StringToDouble(GetAttributeValue(element, "thickness", false));			// default handled by CTakeoffTemplateImportAreaItem
                areaObject.ThicknessUOM = GetAttributeValue(element, "th_uom", "in", false);	// CTakeoffTemplateImportAreaItem has base default
                areaObject.Hatch = GetAttributeValue(element, "hatch", false);				// default handled by CTakeoffTemplateImportAreaItem
                areaObject.Angle = StringToDouble(GetAttributeValue(element, "angle", false));				// default handled by CTakeoffTemplateImportAreaItem
                areaObject.Scale = StringToDouble(GetAttributeValue(element, "scale", false));				// default handled by CTakeoffTemplateImportAreaItem

                currObject = areaObject;
            }
            else if (type == "volume")
            {
                TakeoffTemplateImportVolumeItem volumeObject = new TakeoffTemplateImportVolumeItem();

                currObject = volumeObject;
            }
            else if (type == "undefined")
            {
                TakeoffTemplateImportUndefinedItem undefinedObject = new TakeoffTemplateImportUndefinedItem();

                currObject = undefinedObject;
            }

            if (null != currObject)
            {
                currObject.Name = nameOfObj;
                currObject.WBS = WBSofObject;
                currObject.Remarks = remarks;
                currObject.Parent = group;
                ImportUserFields(currObject, element);
                currObject.Id = idOfItem;
                currObject.TimeCost = StringToDouble(strTime);
                currObject.TimeUom = GetAttributeValue(element, "time_uom", "hr", false);
                currObject.UnitCost = StringToDouble(strUnitCost);
                currObject.LaborCost = StringToDouble(strLaborCost);
                currObject.SubcontractorCost = StringToDouble(strSubContCost);
                currObject.EquipmentCost = StringToDouble(strEquipCost);

                // base_qty is parsed as a number, so only a value equal to 1 selects Quantity2 and
                // every other value, including 2 or 3, leaves Quantity1. The other five indexes go
                // through the string mapping below instead, where "2" and "3" have their own
                // meanings.
                currObject.BaseQuantityIndex = TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity1;
                Int16 baseQty = StringToInt16(strBaseQtyIndex);
                if (1 == baseQty)
                {
                    currObject.BaseQuantityIndex = TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity2;
                }

                currObject.TimeQuantityIndex = ConvertIndexString2QuantityType(strTimeQtyIndex);
                currObject.MaterialQuantityIndex = ConvertIndexString2QuantityType(strMatlQtyIndex);
                currObject.LaborQuantityIndex = ConvertIndexString2QuantityType(strLaborQtyIndex);
                currObject.SubcontractorQuantityIndex = ConvertIndexString2QuantityType(strSubContQtyIndex);
                currObject.EquipmentQuantityIndex = ConvertIndexString2QuantityType(strEquipQtyIndex);

                // The integer is split into its four bytes, with alpha as the top byte. Example:
                // 16711680, which is 0x00FF0000, gives alpha 0, red 255, green 0, blue 0, so a
                // value with a zero top byte produces a fully transparent color.
                int nColor = StringToInt32(strColor);
                // The top byte goes through uint before the shift, so a negative integer still
                // yields an alpha between 0 and 255.
                int alpha = (int)((uint)(nColor & 0xff000000) >> 24);
                int red = (nColor & 0x00ff0000) >> 16;
                int green = (nColor & 0x0000ff00) >> 8;
                int blue = (nColor & 0x000000ff);
                currObject.Color = System.Drawing.Color.FromArgb(alpha, red, green, blue);

                // A quantity type or unit replaces the item's own value only when the attribute
                // reads as non-empty; otherwise the item keeps what it had.
                string strQty1Type = GetAttributeValue(element, "qty1_type"); // default handled by CTakeoffTemplateImportItem
                string strQty1UOM = GetAttributeValue(element, "qty1_uom", "in", false); // default handled by CTakeoffTemplateImportItem
                if (!String.IsNullOrEmpty(strQty1Type))
                {
                    currObject.Quantity1Type = strQty1Type;
                }
                if (!String.IsNullOrEmpty(strQty1UOM))
                {
                    currObject.QuantityUOM1 = strQty1UOM;
                }

                string strQty2Type = GetAttributeValue(element, "qty2_type", false);
                string strQty2UOM = GetAttributeValue(element, "qty2_uom", "in", false);
                if (!String.IsNullOrEmpty(strQty2Type))
                {
                    currObject.Quantity2Type = strQty2Type;
                }
                if (!String.IsNullOrEmpty(strQty2UOM))
                {
                    currObject.QuantityUOM2 = strQty2UOM;
                }

                // The item joins the group before its components are added.
                group.AppendItem(currObject);

                if (null != xmlAssemblyElement)
                {
                    // Iterate through sub-nodes
                    foreach (XmlNode node in xmlAssemblyElement.ChildNodes)
                    {
                        if ((typeof(XmlElement) == node.GetType())
                            && "component" == node.Name)
                        {
                            // Process the child element
                            ImportAssembly(currObject, node as XmlElement);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies each field child of the element into the entity as a user field, giving
        /// blank-named fields a generated name that does not collide with any explicit name.
        /// </summary>
        protected void ImportUserFields(TakeoffTemplateImportEntity importEntity, XmlElement element)
        {
            // The first pass collects every explicit non-blank name, so that generated names avoid
            // even names that appear later in the element.
            IList<string> usedFieldNames = new List<string>();
            bool bHasUserField = false;
            foreach (XmlNode node in element.ChildNodes)
            {
                // Check we have an element
                if (typeof(XmlElement) == node.GetType())
                {
                    XmlElement xmlField = node as XmlElement;
                    // Check that is is user field node
                    if (xmlField.Name == "field")
                    {
                        bHasUserField = true;
                        string fieldName = GetElementValue(xmlField, "name");
                        if (fieldName != null && string.Empty != fieldName.Trim())
                            usedFieldNames.Add(fieldName);
                    }
                }
            }

            // The second pass adds the fields in document order and names the blank ones as it
            // goes.
            if (bHasUserField)
            {
                // Iterate through sub-nodes
                foreach (XmlNode node in element.ChildNodes)
                {
                    // Check we have an element
                    if (typeof(XmlElement) == node.GetType())
                    {
                        XmlElement xmlField = node as XmlElement;
                        // Check that is is user field node
                        if (xmlField.Name == "field")
                        {
                            // A TakeoffImportException while reading one field drops only that
                            // field; the rest are still imported.
                            try
                            {
                                string fieldName = GetElementValue(xmlField, "name");
                                if (fieldName == null || string.Empty == fieldName.Trim())
                                {
                                    // The lowest free number is taken. Example: fields named "User
                                    // Defined #1", blank and blank give used names {#1}, then the
                                    // first blank becomes #2 and the second becomes #3.
                                    int fieldSetIndex = 1;
                                    fieldName = string.Format("User Defined #{0}", fieldSetIndex);
                                    if (usedFieldNames.Contains(fieldName))
                                    {
                                        while (usedFieldNames.Contains(fieldName))
                                        {
                                            fieldName = string.Format("User Defined #{0}", ++fieldSetIndex);
                                        }
                                    }
                                    usedFieldNames.Add(fieldName);
                                }
                                string fieldValue = GetElementValue(xmlField, "value");
                                importEntity.AddUserField(fieldName, new TakeoffTemplateImportItemField(fieldValue));
                            }
                            catch (TakeoffImportException)
                            {
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one component to the item, built from its formula and unit attributes.
        /// </summary>
        protected void ImportAssembly(TakeoffTemplateImportItem impObject, XmlElement element)
        {
            TakeoffTemplateImportComponent component = new TakeoffTemplateImportComponent();
            component.Formula = GetAttributeValue(element, "formula", false);		// default handled by CTakeoffTemplateImportComponent
            component.Units = GetAttributeValue(element, "units");
            component.Formula2 = GetAttributeValue(element, "formula2", false);	// default handled by CTakeoffTemplateImportComponent
            component.Units2 = GetAttributeValue(element, "units2", false);	// default handled by CTakeoffTemplateImportComponent
            component.ItemId = GetAttributeValue(element, "idref");

            // Components are keyed by the idref attribute, the same value that is stored in
            // ItemId.
            impObject.AddComponent(GetAttributeValue(element, "idref"), component);
        }
        /// <summary>
        /// An attribute node that is present returns its value, even when empty; the metric rule,
        /// the required check and the default apply only when the attribute is absent.
        /// </summary>
        protected override string GetAttributeValue(XmlElement element, string attrName, string dflt, bool required)
        {
            XmlNode xmlAttr = element.Attributes.GetNamedItem(attrName);
            if (null != xmlAttr && typeof(XmlAttribute) == xmlAttr.GetType())
            {
                XmlAttribute attr = xmlAttr as XmlAttribute;
                return attr.Value;
            }
            // In metric mode any missing attribute other than id, symbol and WBS reads as "m",
            // which replaces both the default and the required check. For example, a missing
            // th_uom gives "m" rather than "in", and a missing height also gives "m".
            if (isMetric && "id" != attrName && "symbol" != attrName && "WBS" != attrName)
            {
                return "m";
            }

            // Outside metric mode, a missing required attribute raises an InvalidData import
            // error; a missing optional one returns dflt, which may be null.
            if (required)
            {
                throw new TakeoffImportException(TakeoffImportException.eError.InvalidData);
            }
            return dflt;
        }
        /// <summary>
        /// Treats a null element as invalid, and also a childless element whose parent is a field
        /// element, such as an empty &lt;value/&gt; inside &lt;field&gt;.
        /// </summary>
        protected override bool IsValidElement(XmlElement element)
        {
            bool bValid = true;
            if (element == null || (null == element.FirstChild && "field" == element.ParentNode.Name))
            {
                bValid = false;
            }
            return bValid;
        }
        #endregion
        /// <summary>
        /// Maps a per-cost quantity index string: "1" gives Quantity2, "2" gives One, "3" gives
        /// Hours, and any other value, including null or "0", gives Quantity1.
        /// </summary>
        private TakeoffTemplateImportItem.BaseQuantityIndexType ConvertIndexString2QuantityType(string indexString)
        {
            TakeoffTemplateImportItem.BaseQuantityIndexType resultIndexType = TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity1;
            if ("1" == indexString)
            {
                resultIndexType = TakeoffTemplateImportItem.BaseQuantityIndexType.Quantity2;
            }
            else if ("2" == indexString)
            {
                resultIndexType = TakeoffTemplateImportItem.BaseQuantityIndexType.One;
            }
            else if ("3" == indexString)
            {
                resultIndexType = TakeoffTemplateImportItem.BaseQuantityIndexType.Hours;
            }
            return resultIndexType;
        }
    }
}
