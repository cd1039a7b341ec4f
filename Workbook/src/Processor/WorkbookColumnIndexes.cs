namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// Absolute column indexes of the summary sheet and views, as SummaryTreeList.ResetColumns
    /// builds them: 0 name/description, 1/2 first quantity, 3/4 second quantity, 5/6/7 time,
    /// 8..15 the four unit costs and their totals, 16 total cost, 17 remarks, 18 WBS.
    /// </summary>
    public enum SummaryViewColumn
    {
        Name = 0,
        Description = 0,
        QuantityValue = 1,
        QuantityUOM = 2,
        ConversionFactor = 3,
        ConversionFactorUOM = 4,
        TimeUnit = 5,
        TimeValue = 6,
        TimeUom = 7,
        MaterialCostValue = 8,
        MaterialCostTotal = 9,
        LaborCostValue = 10,
        LaborCostTotal = 11,
        SubcontractorCostValue = 12,
        SubcontractorCostTotal = 13,
        EquipmentCostValue = 14,
        EquipmentCostTotal = 15,
        TotalCost = 16,
        Remarks = 17,
        WBSName = 18
    }

    /// <summary>
    /// Summary-view cells that the context menu resets or autofills.
    /// </summary>
    public enum WorkbookTreeListColumnIndex
    {
        QuantityColumnIndex = 1,
        QuantitySecondColumnIndex = 3,
        TimeColumnIndex = 6,
        MaterialColumnIndex = 9,
        LabourColumnIndex = 11,
        SubcontractorColumnIndex = 13,
        EquipmentColumnIndex = 15,
        TotalColumnIndex = 16
    }

    /// <summary>
    /// Detail-view cells that the context menu checks; the name cell (0) carries only the roll-up
    /// marker and is never reset.
    /// </summary>
    public enum WorkbookTreeListRootColumnIndex
    {
        NumberColumnIndex = 0,
        QuantityColumnIndex = 2,
        QuantitySecondColumnIndex = 4
    }

    /// <summary>
    /// Absolute column indexes of the detail view (DetailTreeList.ResetColumns) that the detail
    /// processor edits: 0 name, 1 complexity, 2/3 and 4/5 the quantities, seven dimension pairs
    /// from 6/7 to 18/19, 20 remarks. Each dimension sits where the update provider shows the same
    /// value (width 10/11, slope 12/13, thickness 16/17).
    /// </summary>
    public static class DetailViewColumnDef
    {
        public const int InstanceName = 0;
        public const int Complexity = 1;
        public const int Quantity1 = 2;
        public const int QuantityUnit1 = 3;
        public const int Quantity2 = 4;
        public const int QuantityUnit2 = 5;
        public const int Length = 6;
        public const int LengthUnit = 7;
        public const int Area = 8;
        public const int AreaUnit = 9;
        public const int Width = 10;
        public const int WidthUnit = 11;
        public const int Slope = 12;
        public const int SlopeUnit = 13;
        public const int Height = 14;
        public const int HeightUnit = 15;
        public const int Thickness = 16;
        public const int ThicknessUnit = 17;
        public const int Count = 18;
        public const int CountUnit = 19;
        public const int Remarks = 20;
    }

    /// <summary>
    /// Absolute column indexes of the detail view that the update provider fills, on the same
    /// layout as <see cref="DetailViewColumnDef"/>: 6 length, 8 area, 10 width, 12 slope (pitch),
    /// 14 height, 16 thickness, 18 count, each with its unit beside it.
    /// </summary>
    public static class WorkbookTreeListColumnProvider
    {
        public const int NameColumnIndex = 0;
        public const int DescriptionColumnIndex = 0;
        public const int ComplexityColumnIndex = 1;
        public const int QuantityColumnIndex = 2;
        public const int QuantityUnitColumnIndex = 3;
        public const int CompleteQuantityColumnIndex = 4;
        public const int CompleteQuantityUnitColumnIndex = 5;
        public const int LengthColumnIndex = 6;
        public const int LengthUnitColumnIndex = 7;
        public const int AreaColumnIndex = 8;
        public const int AreaUnitColumnIndex = 9;
        public const int WidthColumnIndex = 10;
        public const int WidthUnitColumnIndex = 11;
        public const int PitchColumnIndex = 12;
        public const int PitchUnitColumnIndex = 13;
        public const int HeightColumnIndex = 14;
        public const int HeightUnitColumnIndex = 15;
        public const int ThicknessColumnIndex = 16;
        public const int ThicknessUnitColumnIndex = 17;
        public const int CountColumnIndex = 18;
        public const int CountUnitColumnIndex = 19;
        public const int RemarkColumnIndex = 20;
        public const int WBSNameColumnIndex = 21;
    }
}
