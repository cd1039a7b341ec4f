namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>
    /// The measured values of a takeoff entity; their names are also the variables of a quantity formula.
    /// </summary>
    public enum TakeoffValueType
    {
        /// <summary>No value.</summary>
        None,
        /// <summary>The cost of the entity.</summary>
        Cost,
        /// <summary>The measured length (distance).</summary>
        Length,
        /// <summary>The measured width (offset distance).</summary>
        Width,
        /// <summary>The height given to the measure.</summary>
        Height,
        /// <summary>The thickness given to the measure.</summary>
        Thickness,
        /// <summary>The measured area.</summary>
        Area,
        /// <summary>The measured volume.</summary>
        Volume,
        /// <summary>The count of measures.</summary>
        Count,
        /// <summary>The slope (pitch) of the measure.</summary>
        Slope
    }

    /// <summary>Which quantity of an entity a value, a cost or a time refers to.</summary>
    public enum TakeoffQuantityType
    {
        /// <summary>No quantity, or none chosen yet.</summary>
        None,
        /// <summary>The first (main) quantity.</summary>
        One,
        /// <summary>The second (secondary, conversion) quantity.</summary>
        Two,
        /// <summary>The costs of the entity.</summary>
        Cost,
        /// <summary>The time of the entity.</summary>
        Time
    }

    /// <summary>The kinds of cost of an item.</summary>
    public enum CostType
    {
        /// <summary>No cost.</summary>
        None,
        /// <summary>The material cost.</summary>
        Material,
        /// <summary>The labor (labour) cost.</summary>
        Labor,
        /// <summary>The subcontractor cost.</summary>
        Subcontractor,
        /// <summary>The equipment cost.</summary>
        Equipment,
        /// <summary>The sum of the four costs.</summary>
        Total
    }

    /// <summary>The kinds of entity in the takeoff tree.</summary>
    public enum TakeoffEntityType
    {
        /// <summary>The root of the tree.</summary>
        Summary,
        /// <summary>A group of items (a sheet of the workbook).</summary>
        Category,
        /// <summary>A takeoff item.</summary>
        Item,
        /// <summary>A component of an assembly item.</summary>
        Component,
        /// <summary>A measured object.</summary>
        Object,
        /// <summary>An element that is only printed.</summary>
        PrinterElement,
        /// <summary>A view of the tree.</summary>
        View,
        /// <summary>No kind: an item type that is not chosen.</summary>
        None,
        /// <summary>An item or object whose type is not defined yet.</summary>
        Undefined,
        /// <summary>An item measured by length.</summary>
        LinearItem,
        /// <summary>An item measured by area.</summary>
        AreaItem,
        /// <summary>An item measured by count.</summary>
        CountItem,
        /// <summary>An item measured by volume.</summary>
        VolumeItem
    }

    /// <summary>What a project is doing.</summary>
    public enum TakeoffProjectState
    {
        /// <summary>Open and idle.</summary>
        Normal,
        /// <summary>Being loaded from its file.</summary>
        Loading,
        /// <summary>Being created.</summary>
        Creating,
        /// <summary>Being imported from a local file format.</summary>
        ImportingLocalFormat,
        /// <summary>Being saved.</summary>
        Saving
    }

    /// <summary>Columns of the takeoff list that other grids look for by index.</summary>
    public enum TakeoffColumn
    {
        /// <summary>The column of the resource type.</summary>
        ResourceType = 30,
        /// <summary>The column of the resource display colour.</summary>
        ResourceDisplayColor = 31
    }
}
