/*
 * Writes a takeoff export as a delimited text file, one row per node, separated by the current
 * culture's list separator. The host calls Prepare to open the file, then for each node BeginNode,
 * any number of SendData calls, DataSendComplete and EndNode. Nodes nest: each BeginNode pushes a
 * CSVExportedItem onto a stack, SendData fills the item on top, DataSendComplete turns that item's
 * values into a row whose layout depends on the node type, and EndNode pops it. A header row is
 * written whenever a node begins on an empty stack, and Close or Dispose closes the file.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Autodesk.Takeoff.Plugin.CSV
{
    /// <summary>
    /// Holds one node's name and the values sent for it, keyed by data item id; the exporter adds
    /// values with Dictionary.Add, so each id can appear only once per node.
    /// </summary>
    public class CSVExportedItem
    {
        protected string mName;
        protected Dictionary<TakeoffExporterNodeDataItem, object> mData;

        public CSVExportedItem(string name)
        {
            mName = name;
            mData = new Dictionary<TakeoffExporterNodeDataItem, object>();
        }

        /// <summary>
        /// Leaves both fields unset, so Data is null until a derived class assigns mData.
        /// </summary>
        protected CSVExportedItem() { }              

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Returns the dictionary itself rather than a copy, so SendData writes straight into it.
        /// </summary>
        public Dictionary<TakeoffExporterNodeDataItem, object> Data
        {
            get { return mData; }
        }
    }

    /// <summary>
    /// Keeps per-export state in fields: the writer, the node stack, the currency prefix, and the
    /// flag that suppresses rows under skipped items. mSummaryData selects a narrower layout that
    /// drops one empty column from the header and from spec-list, item and project rows, and that
    /// omits section rows entirely.
    /// </summary>
    public class CSVExporterComponent : TakeoffPluginExporter
    {
        public CSVExporterComponent()
        {
        }


        public override string Name
        {
            get
            {
                return Properties.Resources.STR_CSVEXPORTERNAME;
            }
        }

        public override string FileExtension
        {
            get
            {
                return Properties.Resources.STR_CSVEXPORTEREXTENSION;
            }
        }

        public override string FileDescription
        {
            get
            {
                return Properties.Resources.STR_CSVEXPORTERDESC;
            }
        }

        /// <summary>
        /// Creates or truncates the file, because append is false, and writes it with
        /// Encoding.Default. An existing stack is reused, but after Close the stack is null, so a
        /// fresh one is built here.
        /// </summary>
        public override void Prepare(string fileName, object options)
        {
            mWriter = new StreamWriter(fileName, false, Encoding.Default);
            if (mStack != null)
            {
                mStack.Clear();
            }
            else
            {
                mStack = new Stack<KeyValuePair<TakeoffExporterNodeType, CSVExportedItem>>();
            }

            // Clears any suppression left over from an earlier export that ended inside a skipped
            // item.
            mIgnoreData = false;

        }

        /// <summary>
        /// Delegates to Dispose, which flushes and closes the writer and drops the stack, so
        /// Prepare must run again before any more nodes are sent.
        /// </summary>
        public override void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Accepts only the ItemOrField scope and declines every other scope; name and current are
        /// not consulted.
        /// </summary>
        public override bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current)
        {
            if (scope == TakeoffExporterScope.ItemOrField)
                return true;

            return false;
        }

        TakeoffExporterNodeType mPrevNodeType = TakeoffExporterNodeType.Unknown;

        /// <summary>
        /// The stack is empty for the first node after Prepare, and again for any later top-level
        /// node once the previous one has ended, so each of those nodes writes a header.
        /// </summary>
        public override void BeginNode(string name, TakeoffExporterNodeType type)
        {
            if (mStack.Count == 0)
            {
                WriteHeader();
            }

            // Each node gets its own value bag, and the pair keeps the node type so that
            // DataSendComplete and EndNode can branch on it.
            CSVExportedItem item = new CSVExportedItem(name);
            KeyValuePair<TakeoffExporterNodeType, CSVExportedItem> child = new KeyValuePair<TakeoffExporterNodeType, CSVExportedItem>(type, item);
            mStack.Push(child);
        }

        /// <summary>
        /// Reads only the top of the stack, so it must be called after the node's SendData calls
        /// and before its EndNode; Peek throws InvalidOperationException if no node is open.
        /// </summary>
        public override void DataSendComplete()
        {
            KeyValuePair<TakeoffExporterNodeType, CSVExportedItem> item = mStack.Peek();

            // A Root alone on the stack is the outermost node and supplies the currency, which
            // affects only rows written after this call. A Root nested under another node is
            // written as a spec-list row.
            if (item.Key == TakeoffExporterNodeType.Root)
            {
                // The count of the stack is equal to 1 when the export is a Specification
                if (mStack.Count == 1)
                {
                    // Save the currency string into mCurrency
                    if (item.Value.Data.ContainsKey(TakeoffExporterNodeDataItem.Currency))
                        mCurrency = item.Value.Data[TakeoffExporterNodeDataItem.Currency].ToString();
                }

                else
                {
                    // item is a Specifica-List
                    StringBuilder row = new StringBuilder();

                    // Description
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.Description);
                    // |,,,,,,,,,| or |,,,,,,,,| for summary data
                    AppendRowEmptyValues(ref row, mSummaryData ? 8 : 9);

                    // Time Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.DocumentTimeCosts);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);

                    // Equipment
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.DocumentEquipmentCosts);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);

                    // Subcontract
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.DocumentSubcontractCosts);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);

                    // Other
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.DocumentOtherCosts);
                    // Total
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.DocumentTotalCosts);
                    // Remarks
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.Remarks);

                    // In the full layout this row has 19 separators: the description, nine
                    // empties, then four cost columns with an empty after each of the first three,
                    // then total and remarks. That is the same count as the header.
                    mWriter.WriteLine(row.ToString());
                }
            }

            else if (item.Key == TakeoffExporterNodeType.ObjectAssembly ||
                     item.Key == TakeoffExporterNodeType.Group ||
                     item.Key == TakeoffExporterNodeType.Item ||
                     item.Key == TakeoffExporterNodeType.Marker)
            {
                // A row is written only when at least one of the two quantities passes
                // IsQuantityLegal. Otherwise mIgnoreData hides later section and project rows
                // until an ObjectAssembly, Group or Item node ends. For example, an item whose
                // quantities are both 0 and have blank units writes nothing and also hides the
                // sections nested under it.
                if (IsQuantityLegal(item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity1) ||
                    IsQuantityLegal(item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity2))
                {
                    // In the full layout this row also has 19 separators: description, component,
                    // three empties and fourteen value columns.
                    StringBuilder row = new StringBuilder();

                    // Description
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.Description);
                    // Component
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ClassName);
                    // |,,,| or |,,| for summary items
                    AppendRowEmptyValues(ref row, mSummaryData ? 2 : 3);
                    // Q1
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity1, TakeoffExporterNodeDataItem.ItemQuantity1UOM);
                    // Q2
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity2, TakeoffExporterNodeDataItem.ItemQuantity2UOM);
                    // Complexity
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.HoursComplexity, TakeoffExporterNodeDataItem.HoursUnit);
                    // TimeIntensity
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeIntensity, TakeoffExporterNodeDataItem.HoursUnit);
                    // Time Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeCosts);
                    // Time Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeReferenceCosts);
                    // Equipment
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.EquipmentCosts);
                    // Equipment Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.EquipmentReferenceCosts);
                    // Subcontract
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SubcontractCosts);
                    // Subcontract Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SubcontractReferenceCosts);
                    // Other
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.OtherCosts);
                    // Other Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.OtherReferenceCosts);
                    // Total
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemTotalCost);
                    // Remarks
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.Remarks);

                    mWriter.WriteLine(row.ToString());
                }
                else
                {
                    // EndNode does not clear this flag when a Marker ends, so a skipped Marker
                    // keeps rows suppressed until a node of type ObjectAssembly, Group or Item
                    // ends.
                    mIgnoreData = true;
                }
            }

            else if (item.Key == TakeoffExporterNodeType.Section ||
                     item.Key == TakeoffExporterNodeType.RootSection ||
                     item.Key == TakeoffExporterNodeType.Structure ||
                     item.Key == TakeoffExporterNodeType.Section2)
            {
                // Section rows appear only in the full layout, and only while no item-like node
                // has been skipped since the last ObjectAssembly, Group or Item ended.
                if (mIgnoreData == false && mSummaryData == false)
                {
                    // Starts three columns in, so the component lands in the fourth column; the
                    // row totals 19 separators, like the header.
                    StringBuilder row = new StringBuilder();

                    // |,,,|
                    AppendRowEmptyValues(ref row, 3);
                    // Component
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ClassName);
                    // Quantity
                    AppendRowValueDouble(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SectionQuantity);
                    // TimeIntensity
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SectionTimeIntensity, TakeoffExporterNodeDataItem.SectionHoursUnit);
                    // TimeComplexity
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeComplexity, TakeoffExporterNodeDataItem.HoursSymbol);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);
                    // TimeCosts
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeCostsTimePerUnit, TakeoffExporterNodeDataItem.TimeCSR);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);
                    // EquipmentCosts
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SectionEquipmentCosts);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);
                    // SubcontractCosts
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SectionSubcontractCosts);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);
                    // OtherwiseCosts
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SectionOtherCosts);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);
                    // Total
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SectionTotalCosts);
                    // CostIntensity
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SectionCostIntensity);
                    // Remarks
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.Remarks);

                    mWriter.WriteLine(row.ToString());
                }
            }
            else if (item.Key == TakeoffExporterNodeType.Project ||
                     item.Key == TakeoffExporterNodeType.Subproject ||
                     item.Key == TakeoffExporterNodeType.SumSubproject ||
                     item.Key == TakeoffExporterNodeType.View)
            {
                // Project-level rows are written in both layouts, but they are still hidden while
                // mIgnoreData is set.
                if (mIgnoreData == false)
                {
                    StringBuilder row = new StringBuilder();

                    // |,,|
                    AppendRowEmptyValues(ref row, 2);
                    // Component
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ClassName);
                    // |,,| or |,| for summary data
                    AppendRowEmptyValues(ref row, mSummaryData ? 1 : 2);

                    // When ProjectTotalArea is present, the two quantity columns take their
                    // suffix from the project's area symbol instead of the unit symbols.
                    if (item.Value.Data.ContainsKey(TakeoffExporterNodeDataItem.ProjectTotalArea))
                    {
                        // ProjectTotalQuantity
                        AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity1, TakeoffExporterNodeDataItem.ProjectTotalAreaSymbol);
                        // ProjectTotalArea
                        AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity2, TakeoffExporterNodeDataItem.ProjectTotalAreaSymbol);
                    }
                    else
                    {
                        // Quantity1
                        AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity1, TakeoffExporterNodeDataItem.ItemQuantity1UOM);
                        // Quantity2
                        AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemQuantity2, TakeoffExporterNodeDataItem.ItemQuantity2UOM);
                    }

                    // Complexity
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.HoursComplexity, TakeoffExporterNodeDataItem.HoursUnit);
                    // TimeIntensity
                    AppendRowValueCostWithSuffix(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeIntensity, TakeoffExporterNodeDataItem.HoursUnit);
                    // Time Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeCosts);
                    // Time Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.TimeReferenceCosts);
                    // Equipment
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.EquipmentCosts);
                    // Equipment Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.EquipmentReferenceCosts);
                    // Subcontract
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SubcontractCosts);
                    // Subcontract Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.SubcontractReferenceCosts);
                    // Other
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.OtherCosts);
                    // Other Reference Cost
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.OtherReferenceCosts);
                    // Total
                    AppendRowValueCost(ref row, item.Value.Data, TakeoffExporterNodeDataItem.ItemTotalCost);
                    // Remarks
                    AppendRowValueString(ref row, item.Value.Data, TakeoffExporterNodeDataItem.Remarks);
                    // Empty
                    AppendRowEmptyValues(ref row, 1);

                    mWriter.WriteLine(row.ToString());
                }
            }
        }

        /// <summary>
        /// Pops the node opened by the matching BeginNode. Only the end of an ObjectAssembly, Group
        /// or Item clears mIgnoreData, so a skip set by such a node lasts until that node itself
        /// ends and covers the nodes nested inside it.
        /// </summary>
        public override void EndNode()
        {
            KeyValuePair<TakeoffExporterNodeType, CSVExportedItem> item = mStack.Pop();
            mPrevNodeType = item.Key;

            if (mPrevNodeType == TakeoffExporterNodeType.ObjectAssembly ||
                mPrevNodeType == TakeoffExporterNodeType.Group ||
                mPrevNodeType == TakeoffExporterNodeType.Item)
                mIgnoreData = false;
        }

        /// <summary>
        /// Each overload stores its value boxed under its id in the top node's bag. Dictionary.Add
        /// throws ArgumentException if the same id is sent twice for one node. The row helpers
        /// later cast by type, so cost and quantity ids must arrive through this double overload.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, double data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, int data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, bool data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Text values such as Description, ClassName and Remarks must be strings, because
        /// AppendRowValueString reads them with the as operator.
        /// </summary>
        public override void SendData(TakeoffExporterNodeDataItem id, string data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        public override void SendData(TakeoffExporterNodeDataItem id, object data)
        {
            mStack.Peek().Value.Data.Add(id, data);
        }

        /// <summary>
        /// Closing the writer flushes buffered rows to the file. The null check means a second call
        /// leaves the writer alone, and nulling mStack makes Prepare build a fresh stack.
        /// </summary>
        public override void Dispose()
        {
            if (mWriter != null)
            {
                mWriter.Close();
                mWriter = null;
            }

            mStack = null;
        }

        #region private helper methods

        /// <summary>
        /// Writes the column titles from resources, each followed by a separator, with an extra
        /// empty column after each cost title. This gives 19 separators in the full layout, or 18
        /// without Instances in the summary layout, the same count as the spec-list, item and
        /// section rows.
        /// </summary>
        void WriteHeader()
        {
            StringBuilder header = new StringBuilder();
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_DESCRIPTION);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_OBJECTS);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_COMPONENTS);
            header.Append(listSeparator);
            if (mSummaryData == false)
            {
                header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_INSTANCES);
                header.Append(listSeparator);
            }
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_COMPLEXITY);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_QUANTITY1);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_QUANTITY2);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_TIMECOST);
            header.Append(listSeparator);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_MATERIALCOST);
            header.Append(listSeparator);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_LABORCOST);
            header.Append(listSeparator);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_SUBCONTRACTCOST);
            header.Append(listSeparator);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_EQUIPMENT);
            header.Append(listSeparator);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_TOTAL);
            header.Append(listSeparator);
            header.AppendFormat("{0}", Properties.Resources.STR_COLUMN_REMARKS);
            header.Append(listSeparator);
            mWriter.WriteLine(header.ToString());
        }

        /// <summary>
        /// Appends nItems separators, each closing an empty cell; a count of zero or less appends
        /// nothing.
        /// </summary>
        private void AppendRowEmptyValues(ref StringBuilder row, int nItems)
        {
            for (int i = 0; i < nItems; i++)
            {
                row.Append(listSeparator);
            }
        }

        /// <summary>
        /// Writes the text cell, escaped by FormatString, or nothing when the id is missing or
        /// null, then always closes the cell with a separator so that column positions stay fixed.
        /// The stored value must be a string, because it is read with as and FormatString calls
        /// methods on it.
        /// </summary>
        private void AppendRowValueString(ref StringBuilder row, Dictionary<TakeoffExporterNodeDataItem, object> exportedItem, TakeoffExporterNodeDataItem id)
        {
            object data;
            if (exportedItem.TryGetValue(id, out data) && (data != null))
            {
                row.Append(FormatString(data as string));
            }

            row.Append(listSeparator);
        }

        /// <summary>
        /// Formats the value with the culture's N pattern, which adds group separators and the
        /// culture's default decimal digits: 1234.5 becomes 1,234.50 in en-US. The result is always
        /// quoted, because the group separator can equal the list separator, as the comma does in
        /// en-US.
        /// </summary>
        private void AppendRowValueDouble(ref StringBuilder row, Dictionary<TakeoffExporterNodeDataItem, object> exportedItem, TakeoffExporterNodeDataItem id)
        {
            object data;
            if (exportedItem.TryGetValue(id, out data) && (data != null))
            {
                row.Append(QuotationMarkString(((double)data).ToString("N", System.Globalization.CultureInfo.CurrentCulture)));
            }

            row.Append(listSeparator);
        }

        /// <summary>
        /// Works like AppendRowValueDouble but for a boxed int; N still adds decimals, so 1500
        /// becomes 1,500.00 in en-US.
        /// </summary>
        private void AppendRowValueInt(ref StringBuilder row, Dictionary<TakeoffExporterNodeDataItem, object> exportedItem, TakeoffExporterNodeDataItem id)
        {
            object data;
            if (exportedItem.TryGetValue(id, out data) && (data != null))
            {
                row.Append(QuotationMarkString(((int)data).ToString("N", System.Globalization.CultureInfo.CurrentCulture)));
            }

            row.Append(listSeparator);
        }

        /// <summary>
        /// Handles three cases. Infinity or NaN writes a quoted %ERROR%. A value whose magnitude
        /// exceeds double.Epsilon writes the currency prefix followed by the N-formatted amount, so
        /// 1234.5 with a currency string of $ gives "$1,234.50" in en-US. Zero leaves the cell
        /// empty. The value must be a boxed double, because the cast throws InvalidCastException
        /// for other boxed types.
        /// </summary>
        private void AppendRowValueCost(ref StringBuilder row, Dictionary<TakeoffExporterNodeDataItem, object> exportedItem, TakeoffExporterNodeDataItem id)
        {
            object data;
            if (exportedItem.TryGetValue(id, out data) && (data != null))
            {
                if (double.IsInfinity((double)data) || double.IsNaN((double)data))
                {
                    row.Append(QuotationMarkString("%ERROR%"));
                }

                else if (Math.Abs((double)data) > double.Epsilon)
                {
                    row.Append(QuotationMarkString(mCurrency + ((double)data).ToString("N", System.Globalization.CultureInfo.CurrentCulture)));
                }
            }

            row.Append(listSeparator);
        }

        /// <summary>
        /// Writes the value as N3 with the unit appended directly and no space, so 12.5 with unit m
        /// becomes "12.500m" in en-US; infinity or NaN becomes %ERROR% without a unit. The cell
        /// stays empty unless the value and a non-blank unit are both present.
        /// </summary>
        private void AppendRowValueCostWithSuffix(ref StringBuilder row, Dictionary<TakeoffExporterNodeDataItem, object> exportedItem, TakeoffExporterNodeDataItem id1, TakeoffExporterNodeDataItem id2)
        {
            object data1 = null, data2 = null;
            string result = string.Empty;

            if (exportedItem.TryGetValue(id1, out data1)
                && (data1 != null)
                && exportedItem.TryGetValue(id2, out data2)
                && (data2 != null)
                && (string.Empty != data2.ToString().Trim()))
            {
                result = ((double)data1).ToString("N3", CultureInfo.CurrentCulture);

                if (double.IsInfinity((double)data1) || double.IsNaN((double)data1))
                {
                    result = "%ERROR%";
                }
                else
                {
                    result += data2.ToString();
                }

                row.Append(QuotationMarkString(result));
            }

            row.Append(listSeparator);
        }

        /// <summary>
        /// A quantity is worth exporting if it parses to a non-zero number, or if it is exactly
        /// zero and its own unit (ItemQuantity1UOM for ItemQuantity1, ItemQuantity2UOM for
        /// ItemQuantity2) is present and not blank. A missing value, null, or text that
        /// double.Parse rejects returns false, because the exception is swallowed. For example, 2.5
        /// is legal without a unit, 0 with unit m is legal, and 0 with a blank unit is not.
        /// </summary>
        private bool IsQuantityLegal(Dictionary<TakeoffExporterNodeDataItem, object> exportedItem, TakeoffExporterNodeDataItem id)
        {
            bool legal = false;

            object quantity = null;
            object units = null;

            if (exportedItem.TryGetValue(id, out quantity) && (quantity != null))
            {
                try
                {
                    // ToString and Parse both use the current culture, so the round trip reads the
                    // same separators it wrote.
                    if (0.0 == double.Parse(quantity.ToString()))
                    {
                        if ((TakeoffExporterNodeDataItem.ItemQuantity1 == id &&
                              exportedItem.TryGetValue(TakeoffExporterNodeDataItem.ItemQuantity1UOM, out units)
                              && (units != null)
                              && string.Empty != units.ToString().Trim())
                            || (TakeoffExporterNodeDataItem.ItemQuantity2 == id
                                && exportedItem.TryGetValue(TakeoffExporterNodeDataItem.ItemQuantity2UOM, out units)
                                && (units != null)
                                && string.Empty != units.ToString().Trim()))
                        {
                            legal = true;
                        }
                    }
                    else
                    {
                        legal = true;
                    }
                }
                catch
                {
                }
            }


            return legal;
        }

        /// <summary>
        /// A cell that contains the list separator or a newline is wrapped in quotes. A cell that
        /// contains a double quote has each quote doubled and is wrapped too, so He said "hi"
        /// becomes "He said ""hi""". Plain text is returned unchanged.
        /// </summary>
        private string FormatString(string cell)
        {
            bool delimiterContained, quoteContained, newlineContained;
            delimiterContained = cell.Contains(listSeparator.ToString());
            quoteContained = cell.Contains('"'.ToString());
            newlineContained = cell.Contains("\n") ? true : false;

            if ((delimiterContained && !quoteContained) || (newlineContained && !quoteContained))
                cell = string.Format("\"{0}\"", cell);
            else if (quoteContained)
                cell = string.Format("\"{0}\"", cell.Replace("\"", "\"\""));

            return cell;
        }

        /// <summary>
        /// Adds quotes around the string without escaping any quotes inside it; its callers pass
        /// formatted numbers with currency or unit text, or %ERROR%.
        /// </summary>
        private string QuotationMarkString(string str)
        {
            return "\"" + str + "\"";
        }
        #endregion

        #region Private members

        private const char Quote = '\"';

        private StreamWriter mWriter;
        /// <summary>
        /// Holds the open nodes, innermost on top, each paired with its type; it is null after
        /// Dispose.
        /// </summary>
        private Stack<KeyValuePair<TakeoffExporterNodeType, CSVExportedItem>> mStack;
        private bool mSummaryData;

        /// <summary>
        /// Set when an item-like node is skipped for lacking a legal quantity; it suppresses
        /// section and project rows until an ObjectAssembly, Group or Item ends, and Prepare resets
        /// it.
        /// </summary>
        private bool mIgnoreData;

        #endregion

        // Get the list separator of the current culture
        private string listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        // Currency for current TO document
        string mCurrency = Properties.Resources.STR_COSTUOM;
    } // class CSVExporterComponent
} // namespace Autodesk.Takeoff.Plugin.CSV
