/*
 * Writes a takeoff template as a separated-value file, driven by a caller in a fixed order:
 * Prepare, then for each node BeginNode, SendData calls, DataSendComplete and EndNode, then Close.
 * BeginNode pushes the node onto a stack, SendData attaches values to the top node, and
 * DataSendComplete turns that node into one 40-column row chosen by its node type. EndNode pops
 * the node. Component rows refer to items by id, and an id not yet exported is written as a
 * placeholder token. Close then rewrites the finished file, swapping each token for the item's
 * path taken from the id-to-path map that item rows fill.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Plugin.CSV
{
    public abstract class SeparatedVariableTemplateExporterComponent : TakeoffPluginExporter
    {
        /// <summary>
        /// Wraps cells that need quoting, and is doubled when it appears inside a cell.
        /// </summary>
        private const char Quote = '"';

        /// <summary>
        /// Kept so that Close can reopen the finished output for the repair pass.
        /// </summary>
        private string mFilename;
        private StreamWriter mWriter;
        /// <summary>
        /// Holds the open nodes, with the innermost on top. Enumerating a Stack yields
        /// top-to-bottom order, which the group path building relies on.
        /// </summary>
        private Stack<KeyValuePair<TakeoffExporterNodeType, CSVExportedItem>> mStack;
        /// <summary>
        /// Maps an item's Id to its target path, built from the item's WBS data. Item rows fill it;
        /// component rows and the repair pass in Close read it.
        /// </summary>
        private Dictionary<string, string> mObjectMap;
        /// <summary>
        /// Maps an id to the exact text written into the file that Close must replace with that
        /// id's formatted path.
        /// </summary>
        private Dictionary<string, string> mRepairMap;
        /// <summary>
        /// Keyed by id and only checked with ContainsKey when a component refers to an id already
        /// in mObjectMap; a hit queues that reference for rewriting.
        /// </summary>
        private Dictionary<string, string[]> mUndefinedMap;

        /// <summary>
        /// Written between cells by WriteLine and searched for by FormatString to decide whether a
        /// cell needs quoting.
        /// </summary>
        public abstract string Separator { get; }

        #region Implementation of TakeoffPluginExporter

        /// <summary>
        /// Must run before any other call, because the node methods dereference the writer and the
        /// collections it sets up. The file is overwritten rather than appended to and encoded as
        /// UTF-8. Existing collections are cleared, so a reused exporter starts empty.
        /// </summary>
        public override void Prepare(string fileName, object options)
        {
            mFilename = fileName;
            mWriter = new StreamWriter(fileName, false, System.Text.Encoding.UTF8);
            if (mStack != null)
            {
                mStack.Clear();
            }
            else
            {
                mStack = new Stack<KeyValuePair<TakeoffExporterNodeType, CSVExportedItem>>();
            }

            if (mObjectMap != null)
            {
                mObjectMap.Clear();
            }
            else
            {
                mObjectMap = new Dictionary<string, string>();
            }

            if (mRepairMap != null)
            {
                mRepairMap.Clear();
            }
            else
            {
                mRepairMap = new Dictionary<string, string>();
            }

            if (mUndefinedMap != null)
            {
                mUndefinedMap.Clear();
            }
            else
            {
                mUndefinedMap = new Dictionary<string, string[]>();
            }
        }

        /// <summary>
        /// The header is written whenever no node is open, so a run whose outermost node stays open
        /// until the end writes it exactly once.
        /// </summary>
        public override void BeginNode(string name, TakeoffExporterNodeType type)
        {
            if (mStack.Count == 0)
            {
                WriteHeader();
            }

            CSVExportedItem item = new CSVExportedItem(name);
            KeyValuePair<TakeoffExporterNodeType, CSVExportedItem> pair =
                new KeyValuePair<TakeoffExporterNodeType, CSVExportedItem>(type, item);
            mStack.Push(pair);
        }

        /// <summary>
        /// Attach the data provided for the exported node.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, double data)
        {
            // Values go to the innermost open node. Peek throws if no node is open, and
            // Dictionary.Add throws if the same id is sent twice for one node.
            mStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Attach the data provided for the exported node.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, int data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Attach the data provided for the exported node.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, bool data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Attach the data provided for the exported node.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, string data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Attach the data provided for the exported node.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, object data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Pops without writing anything, because rows come only from DataSendComplete; a node
        /// whose data was never completed produces no row.
        /// </summary>
        public override void EndNode()
        {
            mStack.Pop();
        }

        /// <summary>
        /// Fills a 40-cell row whose indexes match the column names in WriteHeader's second row.
        /// The data indexer throws KeyNotFoundException for any key read here that was not sent for
        /// the node.
        /// </summary>
        public override void DataSendComplete()
        {
            KeyValuePair<TakeoffExporterNodeType, CSVExportedItem> node = mStack.Peek();
            Dictionary<TakeoffExporterNodeDataItem, object> data = node.Value.Data;
            string[] items = {
			  /* 0 */ "",     // Group Path (for Groups and Items)
			  /* 1 */ "",     // Takeoff Item Type (Group, Item, Component, Field)
			  /* 2 */ "",     // Name
			  /* 3 */ "",     // Subtype (for Items) or Value (for Fields)
			  /* 4 */ "",     // BaseQty (for Items)
			  /* 5 */ "",     // Qty1_Type (for Items)
			  /* 6 */ "",     // Qty1_UOM (for Items)
			  /* 7 */ "",     // Qty2_Type (for Items)
			  /* 8 */ "",     // Qty2_UOM (for Items)
			  /* 9 */ "",     // Time (for Items)
			  /* 10 */ "",    // Time_UOM (for Items)
			  /* 11 */ "",    // Mtl_Cost (for Items)
			  /* 12 */ "",    // Lbr_Cost (for Items)
			  /* 13 */ "",    // Subcontractor_Cost (for Items)
			  /* 14 */ "",    // Eqp_Cost (for Items)
			  /* 15 */ "",    // Time_Qty (for Items)
			  /* 16 */ "",    // Mtl_Qty (for Items)
			  /* 17 */ "",    // Lbr_Qty (for Items)
			  /* 18 */ "",    // Subcontractor_Qty (for Items)
			  /* 19 */ "",    // Eqp_Qty (for Items)
			  /* 20 */ "",    // Color (for Items)
			  /* 21 */ "",    // Thickness (for Items)
			  /* 22 */ "",    // Th_UOM (for Items)
			  /* 23 */ "",    // Height (for Items)
			  /* 24 */ "",    // Ht_UOM (for Items)
			  /* 25 */ "",    // Length (for Items)
			  /* 26 */ "",    // Len_UOM (for Items)
			  /* 27 */ "",    // Symbol (for Items)
			  /* 28 */ "",    // Symbol_Size (for Items)
			  /* 29 */ "",    // Hatch (for Items)
			  /* 30 */ "",    // Angle (for Items)
			  /* 31 */ "",    // Scale (for Items)
			  /* 32 */ "",    // Formula (for Components)
			  /* 33 */ "",    // Units (for Components)
			  /* 34 */ "",    // Formula2 (for Components)
			  /* 35 */ "",    // Units2 (for Components)
			  /* 36 */ "",    // ObjRef (for Components)
			  /* 37 */ "",    // Remarks (for Groups and Items)
			  /* 38 */ "",    // WBS (for Groups and Items)
			  /* 39 */ "",    // ConcatWBS (for Groups and Items)
			};

            // The root node produces no row.
            if (node.Key == TakeoffExporterNodeType.Root)
            {
                return;
            }
            else if (node.Key == TakeoffExporterNodeType.Group)
            {
                // The Stack is enumerated from the current node downward, so each older group's
                // name is prepended. For example, with Root, Group "A" and Group "B" open and "B"
                // current, the path goes "B", then "A\B"; Root is skipped. Every enclosing group
                // must have sent a Name.
                string path = "";
                foreach (KeyValuePair<TakeoffExporterNodeType, CSVExportedItem> ancestor in mStack)
                {
                    if (ancestor.Key == TakeoffExporterNodeType.Group)
                    {
                        if (path.Length > 0)
                        {
                            path = "\\" + path;
                        }
                        path = ancestor.Value.Data[TakeoffExporterNodeDataItem.Name].ToString() + path;
                    }
                }
                items[0] = path;
                items[1] = "Group";
                items[37] = DataToString(data[TakeoffExporterNodeDataItem.Remarks]);
                items[38] = DataToString(data[TakeoffExporterNodeDataItem.WBS]);
                items[39] = DataToString(data[TakeoffExporterNodeDataItem.ConcatWBS]);
                WriteLine(items, mWriter);
            }
            else if (node.Key == TakeoffExporterNodeType.ItemArea ||
                     node.Key == TakeoffExporterNodeType.ItemCount ||
                     node.Key == TakeoffExporterNodeType.ItemLinear ||
                     node.Key == TakeoffExporterNodeType.ItemVolume ||
                     node.Key == TakeoffExporterNodeType.ItemUndefined)
            {
                // Here the current node is an item, not a group, so only enclosing groups
                // contribute. With Root, "A", "B" and an area item open, the path is "A\B".
                string path = "";
                foreach (KeyValuePair<TakeoffExporterNodeType, CSVExportedItem> ancestor in mStack)
                {
                    if (ancestor.Key == TakeoffExporterNodeType.Group)
                    {
                        if (path.Length > 0)
                        {
                            path = "\\" + path;
                        }
                        path = ancestor.Value.Data[TakeoffExporterNodeDataItem.Name].ToString() + path;
                    }
                }

                // ConcatWBS dots become backslashes and the last segment is dropped, so "1.2.3"
                // becomes "1\2". With WBS "3", targetItem is "1\2\3". A ConcatWBS without a dot,
                // such as "4", leaves WBSPath empty, so targetItem becomes "\4".
                string WBSPath = DataToString(data[TakeoffExporterNodeDataItem.ConcatWBS]).Replace(".", "\\");
                if (WBSPath.Contains("\\"))
                {
                    // Group path for this item (less leaf group)
                    WBSPath = WBSPath.Substring(0, WBSPath.LastIndexOf("\\"));
                }
                else
                {
                    WBSPath = string.Empty;
                }
                string targetItem = WBSPath + "\\" + DataToString(data[TakeoffExporterNodeDataItem.WBS]);

                // Add throws if two items share an Id.
                mObjectMap.Add(DataToString(data[TakeoffExporterNodeDataItem.Id]), targetItem);

                // Only the subtype-specific columns differ by item kind. Volume and Undefined
                // items set nothing beyond the type and subtype.
                if (node.Key == TakeoffExporterNodeType.ItemArea)
                {
                    items[1] = "Item";
                    items[3] = "Area";
                    items[21] = DataToString(data[TakeoffExporterNodeDataItem.ItemAreaThickness]);
                    items[22] = DataToString(data[TakeoffExporterNodeDataItem.ItemAreaThicknessUOM]);
                    items[29] = DataToString(data[TakeoffExporterNodeDataItem.ItemAreaHatch]);
                    items[30] = DataToString(data[TakeoffExporterNodeDataItem.ItemAreaAngle]);
                    items[31] = DataToString(data[TakeoffExporterNodeDataItem.ItemAreaScale]);
                }
                else if (node.Key == TakeoffExporterNodeType.ItemCount)
                {
                    items[1] = "Item";
                    items[3] = "Count";
                    items[21] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountThickness]);
                    items[22] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountThicknessUOM]);
                    items[23] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountHeight]);
                    items[24] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountHeightUOM]);
                    items[25] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountLength]);
                    items[26] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountLengthUOM]);
                    items[27] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountSymbol]);
                    items[28] = DataToString(data[TakeoffExporterNodeDataItem.ItemCountSymbolSize]);
                }
                else if (node.Key == TakeoffExporterNodeType.ItemLinear)
                {
                    items[1] = "Item";
                    items[3] = "Linear";
                    items[21] = DataToString(data[TakeoffExporterNodeDataItem.ItemLinearThickness]);
                    items[22] = DataToString(data[TakeoffExporterNodeDataItem.ItemLinearThicknessUOM]);
                    items[23] = DataToString(data[TakeoffExporterNodeDataItem.ItemLinearHeight]);
                    items[24] = DataToString(data[TakeoffExporterNodeDataItem.ItemLinearHeightUOM]);
                }
                else if (node.Key == TakeoffExporterNodeType.ItemVolume)
                {
                    items[1] = "Item";
                    items[3] = "Volume";
                }
                else if (node.Key == TakeoffExporterNodeType.ItemUndefined)
                {
                    items[1] = "Item";
                    items[3] = "Undefined";
                }

                items[0] = path;
                items[2] = DataToString(data[TakeoffExporterNodeDataItem.Name]);
                items[4] = DataToString(data[TakeoffExporterNodeDataItem.ItemBaseQuantityIndex]);
                items[5] = DataToString(data[TakeoffExporterNodeDataItem.ItemQuantity1Type]);
                items[6] = DataToString(data[TakeoffExporterNodeDataItem.ItemQuantity1UOM]);
                items[7] = DataToString(data[TakeoffExporterNodeDataItem.ItemQuantity2Type]);
                items[8] = DataToString(data[TakeoffExporterNodeDataItem.ItemQuantity2UOM]);
                items[9] = DataToString(data[TakeoffExporterNodeDataItem.ItemTimeCost]);
                items[10] = DataToString(data[TakeoffExporterNodeDataItem.ItemTimeUOM]);
                items[11] = DataToString(data[TakeoffExporterNodeDataItem.ItemUnitCost]);
                items[12] = DataToString(data[TakeoffExporterNodeDataItem.ItemLaborCost]);
                items[13] = DataToString(data[TakeoffExporterNodeDataItem.ItemSubcontractorCost]);
                items[14] = DataToString(data[TakeoffExporterNodeDataItem.ItemEquipmentCost]);
                items[15] = DataToString(data[TakeoffExporterNodeDataItem.ItemTimeQuantityIndex]);
                items[16] = DataToString(data[TakeoffExporterNodeDataItem.ItemMaterialQuantityIndex]);
                items[17] = DataToString(data[TakeoffExporterNodeDataItem.ItemLaborQuantityIndex]);
                items[18] = DataToString(data[TakeoffExporterNodeDataItem.ItemSubcontractorQuantityIndex]);
                items[19] = DataToString(data[TakeoffExporterNodeDataItem.ItemEquipmentQuantityIndex]);
                // ItemColor must hold a boxed System.Drawing.Color, or the unboxing cast throws.
                System.Drawing.Color clr = (System.Drawing.Color)data[TakeoffExporterNodeDataItem.ItemColor];
                // Packs the colour as A,R,G,B bytes into one int. In the default unchecked
                // context, any alpha of 128 or more wraps negative: opaque red (255,255,0,0) gives
                // 4278190080 + 16711680 − 4294967296 = −65536.
                int colorDecimal = clr.A * 256 * 256 * 256 + clr.R * 256 * 256 + clr.G * 256 + clr.B;
                items[20] = colorDecimal.ToString();
                items[37] = DataToString(data[TakeoffExporterNodeDataItem.Remarks]);
                items[38] = DataToString(data[TakeoffExporterNodeDataItem.WBS]);
                items[39] = DataToString(data[TakeoffExporterNodeDataItem.ConcatWBS]);
                WriteLine(items, mWriter);
            }
            else if (node.Key == TakeoffExporterNodeType.AssemblyComponentCount ||
                     node.Key == TakeoffExporterNodeType.AssemblyComponentLinear ||
                     node.Key == TakeoffExporterNodeType.AssemblyComponentArea ||
                     node.Key == TakeoffExporterNodeType.AssemblyComponentVolume)
            {
                // Id of the item this component refers to, which may be exported before or after
                // the component.
                string tag = DataToString(data[TakeoffExporterNodeDataItem.ItemAssemblyId]);
                string refFormatted = "";

                // If tag does not exist, use proper token
                if (mObjectMap.ContainsKey(tag))
                {
                    // The item has already been exported, so its path can be written straight
                    // away.
                    refFormatted = mObjectMap[tag];
                    if (mUndefinedMap.ContainsKey(tag))
                    {
                        // Fallback reference needs correction later
                        mRepairMap.Add(tag, refFormatted);
                    }
                }
                else
                {
                    refFormatted = string.Format("//*ID_{0}*\\\\", tag);
                    if (!mRepairMap.ContainsKey(tag))
                    {
                        mRepairMap.Add(tag, refFormatted);
                    }
                }

                // Component rows leave the group path, name and item columns empty.
                items[1] = "Component";
                items[32] = DataToString(data[TakeoffExporterNodeDataItem.ItemAssemblyFormula]);
                items[33] = DataToString(data[TakeoffExporterNodeDataItem.ItemAssemblyUnits]);
                items[34] = DataToString(data[TakeoffExporterNodeDataItem.ItemAssemblyFormula2]);
                items[35] = DataToString(data[TakeoffExporterNodeDataItem.ItemAssemblyUnits2]);
                // The token passes through FormatString in WriteLine. It stays verbatim, so Close
                // can find it, unless it contains the separator or a quote.
                items[36] = refFormatted;
                WriteLine(items, mWriter);
            }
            else if (node.Key == TakeoffExporterNodeType.UserDefinedField)
            {
                items[1] = "Field";
                items[2] = DataToString(data[TakeoffExporterNodeDataItem.UserFieldName]);
                items[3] = DataToString(data[TakeoffExporterNodeDataItem.UserFieldValue]);
                WriteLine(items, mWriter);
            }
        }

        /// <summary>
        /// Closing the writer flushes all rows before the file is reread.
        /// </summary>
        public override void Close()
        {
            if (mWriter != null)
            {
                mWriter.Close();

                // Finalize repairs to component lines
                if (mRepairMap.Count > 0)
                {
                    string tempFile = Path.GetTempFileName();
                    StreamReader reader = new StreamReader(mFilename);
                    StreamWriter writer = new StreamWriter(tempFile);
                    while (!reader.EndOfStream)
                    {
                        string line = reader.ReadLine();
                        foreach (KeyValuePair<string, string> kvp in mRepairMap)
                        {
                            if (line.Contains(kvp.Value))
                            {
                                line = line.Replace(kvp.Value, FormatString(mObjectMap[kvp.Key]));
                            }
                        }
                        writer.WriteLine(line);
                    }
                    reader.Close();
                    writer.Close();
                    File.Copy(tempFile, mFilename, true);
                    File.Delete(tempFile);
                }
            }
            // Dispose nulls all state, so another export needs a fresh Prepare.
            this.Dispose();
        }

        /// <summary>
        /// Closes the writer if it is still open and drops every collection. Node calls made after
        /// this fail until Prepare runs again.
        /// </summary>
        public override void Dispose()
        {
            if (mWriter != null)
            {
                mWriter.Close();
                mWriter = null;
            }
            mStack = null;
            mObjectMap = null;
            mRepairMap = null;
            mUndefinedMap = null;
        }

        #endregion Implementation of TakeoffPluginExporter

        /// <summary>
        /// Puts the separator between cells but not after the last, and runs each cell through
        /// FormatString. With "," the cells a and b,c become a,"b,c".
        /// </summary>
        protected void WriteLine(string[] items, StreamWriter writer)
        {
            bool firstCol = true;
            foreach (string item in items)
            {
                if (!firstCol)
                {
                    writer.Write(Separator);
                }
                writer.Write(FormatString(item));
                firstCol = false;
            }
            writer.WriteLine();
        }

        /// <summary>
        /// Writes a category banner row of 24 cells, then the 40 column names aligned with
        /// DataSendComplete's indexes, then an empty line.
        /// </summary>
        protected void WriteHeader()
        {
            string[] items1 = {
			  /*0*/ "",
			  /*1*/ "",
			  /*2*/ "",
			  /*3*/ "",
			  /*4*/ "",
			  /*5*/ "Object",
			  /*6*/ "",
			  /*7*/ "",
			  /*8*/ "",
			  /*9*/ "",
			  /*10*/ "",
			  /*11*/ "",
			  /*12*/ "",
			  /*13*/ "Linear/Count",
			  /*14*/ "Area/Linear/Count",
			  /*15*/ "",
			  /*16*/ "",
			  /*17*/ "",
			  /*18*/ "",
			  /*19*/ "",
			  /*20*/ "Component",
			  /*21*/ "",
			  /*22*/ "",
			  /*23*/ "General",
			};
            WriteLine(items1, mWriter);
            string[] items2 = {
			  /*0*/ "Group",
			  /*1*/ "Type",
			  /*2*/ "Item",
			  /*3*/ "Subtype/Value",
			  /*4*/ "BaseQty",
			  /*5*/ "Qty1_Type",
			  /*6*/ "Qty1_UOM",
			  /*7*/ "Qty2_Type",
			  /*8*/ "Qty2_UOM",
			  /*9*/ "Time",
			  /*10*/ "Time_UOM",
			  /*11*/ "Mtl_Cost",
			  /*12*/ "Lbr_Cost",
			  /*13*/ "Subcontractor_Cost",
			  /*14*/ "Eqp_Cost",
			  /*15*/ "Time_Qty",
			  /*16*/ "Mtl_Qty",
			  /*17*/ "Lbr_Qty",
			  /*18*/ "Subcontractor_Qty",
			  /*19*/ "Eqp_Qty",
			  /*20*/ "Color",
			  /*21*/ "Thickness",
			  /*22*/ "Th_UOM",
			  /*23*/ "Height",
			  /*24*/ "Ht_UOM",
			  /*25*/ "Length",
			  /*26*/ "Len_UOM",
			  /*27*/ "Symbol",
			  /*28*/ "Symbol_Size",
			  /*29*/ "Hatch",
			  /*30*/ "Angle",
			  /*31*/ "Scale",
			  /*32*/ "Formula",
			  /*33*/ "Units",
			  /*34*/ "Formula2",
			  /*35*/ "Units2",
			  /*36*/ "ObjRef",
			  /*37*/ "Remarks",
			  /*38*/ "WBS",
			  /*39*/ "ConcatWBS",
			};
            WriteLine(items2, mWriter);
            mWriter.WriteLine(string.Empty);
        }

        /// <summary>
        /// Null becomes an empty cell. Other values use ToString, which formats numbers with the
        /// current culture, so a decimal comma can collide with the separator and then gets quoted.
        /// </summary>
        protected string DataToString(Object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            else
            {
                return obj.ToString();
            }
        }

        /// <summary>
        /// With separator ",": 5,5 becomes "5,5", and say "hi" becomes "say ""hi""". A cell with no
        /// separator, quote or line feed is returned unchanged. A cell holding a quote is always
        /// wrapped and has its quotes doubled, whatever else it contains. A lone carriage return
        /// does not trigger quoting, and a null cell throws.
        /// </summary>
        private string FormatString(string cell)
        {
            bool containsSeparator = cell.Contains(Separator.ToString());
            bool containsQuote = cell.Contains(Quote.ToString());
            bool containsNewLine = cell.Contains("\n");

            if ((containsSeparator && (!containsQuote)) || (containsNewLine && (!containsQuote)))
            {
                return string.Format("{0}{1}{0}", Quote, cell);
            }
            else if (containsQuote)
            {
                return string.Format("{0}{1}{0}", Quote, cell.Replace("\"", "\"\""));
            }
            else
            {
                return cell;
            }
        }
    }
}
