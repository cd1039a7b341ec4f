using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>A node of the takeoff tree: the root, a group, an item, a component or an object.</summary>
    public interface ITakeoffEntity
    {
        /// <summary>The number that identifies the entity in its project.</summary>
        int DatabaseID { get; }
        /// <summary>The kind of entity.</summary>
        TakeoffEntityType Type { get; }
        /// <summary>The name shown for the entity.</summary>
        string Name { get; }
        /// <summary>The remarks written on the entity.</summary>
        string Remarks { get; }
        /// <summary>The entity that holds this one; null for the root.</summary>
        ITakeoffEntity Parent { get; }
        /// <summary>The entities that this one holds.</summary>
        IList<ITakeoffEntity> Children { get; }
        /// <summary>Whether the entity may not be changed.</summary>
        bool Locked { get; set; }
        /// <summary>Whether the entity is shown.</summary>
        bool Visible { get; set; }
        /// <summary>Whether the entity is selected.</summary>
        bool Selected { get; set; }
        /// <summary>Whether the entity is an item made of components.</summary>
        bool IsAssembly { get; }
        /// <summary>The first quantity.</summary>
        IQuantity Quantity1 { get; }
        /// <summary>The second quantity.</summary>
        IQuantity Quantity2 { get; }
        /// <summary>The material cost of the entity and all it holds.</summary>
        double MaterialTotalCost { get; }
        /// <summary>The labor cost of the entity and all it holds.</summary>
        double LaborTotalCost { get; }
        /// <summary>The subcontractor cost of the entity and all it holds.</summary>
        double SubcontractorTotalCost { get; }
        /// <summary>The equipment cost of the entity and all it holds.</summary>
        double EquipmentTotalCost { get; }
        /// <summary>The sum of the four costs.</summary>
        double TotalCost { get; }

        /// <summary>The measured value of the given type; null for a type that is not measured.</summary>
        IOverridableValue GetValue(TakeoffValueType type);
        /// <summary>The names of the drawing properties of the objects under the entity.</summary>
        IList<string> GetAllObjectPropertyNames();
        /// <summary>The names of the drawing properties of the objects under the entity on the given sheet.</summary>
        IList<string> GetAllObjectPropertyNames(string sectionHref);
        /// <summary>The drawing properties of each object under the entity.</summary>
        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties();
        /// <summary>The drawing properties of each object under the entity on the given sheet.</summary>
        IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(string sectionHref);
        /// <summary>The drawing properties of the objects under the entity, one per name.</summary>
        ICollection<InstanceDwfProperty> GetAllObjectProperties();
        /// <summary>The drawing properties of the objects under the entity on the given sheet, one per name.</summary>
        ICollection<InstanceDwfProperty> GetAllObjectProperties(string sectionHref);

        /// <summary>The work breakdown code of the entity.</summary>
        string WBS { get; }
        /// <summary>Whether the entity passes the filter of the takeoff list.</summary>
        bool Filtered { get; set; }
        /// <summary>Whether the entity came from a template (the catalog).</summary>
        bool FromTemplate { get; }
        /// <summary>When the entity was changed last.</summary>
        LastModifiedTime LastModifiedTime { get; }
        /// <summary>Whether the entity is an object taken off from a model with its properties.</summary>
        bool IsAutoTakeoff { get; }
        /// <summary>The number of the entities that this one holds.</summary>
        int Count { get; }

        /// <summary>Whether the entity may hold the given one.</summary>
        bool CanAddChild(ITakeoffEntity entity);
    }

    /// <summary>The root of the takeoff tree.</summary>
    public interface ITakeoffRoot : ITakeoffEntity
    {
    }

    /// <summary>A group of items; each top group is a sheet of the workbook.</summary>
    public interface ITakeoffGroup : ITakeoffEntity
    {
        /// <summary>The work breakdown code of the group.</summary>
        string WBS { get; }
    }

    /// <summary>A takeoff item: what is measured, priced and timed.</summary>
    public interface ITakeoffItem : ITakeoffEntity
    {
        /// <summary>The work breakdown code of the item.</summary>
        string WBS { get; }
        /// <summary>The colour the item is drawn in.</summary>
        Color Color { get; }
        /// <summary>The material cost.</summary>
        ICost MaterialCost { get; }
        /// <summary>The labor cost.</summary>
        ICost LaborCost { get; }
        /// <summary>The subcontractor cost.</summary>
        ICost SubcontractorCost { get; }
        /// <summary>The equipment cost.</summary>
        ICost EquipmentCost { get; }
        /// <summary>The time to do the item.</summary>
        ITime Time { get; }
        /// <summary>The components of the item.</summary>
        ITakeoffAssembly Assembly { get; }
        /// <summary>Whether all the item's objects were assigned to other items.</summary>
        bool EmptyByAssignment { get; }
        /// <summary>Whether the item was taken off from a model.</summary>
        bool IsModelTakeoff { get; }
        /// <summary>Whether objects of other items are assigned to the item.</summary>
        bool Assigned { get; }
        /// <summary>The items whose objects are assigned to the item.</summary>
        IList<ITakeoffItem> AssignedItem { get; }
        /// <summary>The name of the item's type.</summary>
        string NameOfType { get; }
    }

    /// <summary>The components of an assembly item.</summary>
    public interface ITakeoffAssembly
    {
        /// <summary>The components.</summary>
        IList<ITakeoffComponent> Components { get; }
        /// <summary>The number of components.</summary>
        int ComponentCount { get; }
    }

    /// <summary>A component of an assembly item.</summary>
    public interface ITakeoffComponent : ITakeoffItem
    {
        /// <summary>The item that the component belongs to.</summary>
        ITakeoffItem Owner { get; }
    }

    /// <summary>A measured object of an item.</summary>
    public interface ITakeoffObject : ITakeoffEntity
    {
        /// <summary>The factor by which the object is harder than usual.</summary>
        double Complexity { get; }
        /// <summary>Whether the object was taken off from a model with its properties.</summary>
        bool IsAutoTakeoff { get; }
        /// <summary>The drawing properties that the quantity formulas use, by name.</summary>
        IDictionary<string, InstanceDwfProperty> ObjectProperties { get; set; }

        /// <summary>Whether the object lies on the given sheet.</summary>
        bool IsOnSection(string sectionHref);

        /// <summary>Whether the object is of a defined type (its item's).</summary>
        bool Defined { get; }
        /// <summary>The items the object was assigned from, the first one first.</summary>
        IList<ITakeoffItem> AssignmentHistory { get; }
        /// <summary>The drawing property that the object's area is read from; empty for none.</summary>
        string MapArea { get; }
        /// <summary>The drawing property that the object's length is read from; empty for none.</summary>
        string MapLength { get; }
        /// <summary>The drawing property that the object's volume is read from; empty for none.</summary>
        string MapVolume { get; }
        /// <summary>The drawing property that the object's height is read from; empty for none.</summary>
        string MapHeight { get; }
        /// <summary>The drawing property that the object's thickness is read from; empty for none.</summary>
        string MapThickness { get; }
        /// <summary>The name of the object's type.</summary>
        string NameOfType { get; }
        /// <summary>The marks drawn for the object on its sheets.</summary>
        IList<Markup> MarkupInstanceBrokerList { get; }
    }

    /// <summary>A value measured or computed, which the user may override.</summary>
    public interface IOverridableValue
    {
        /// <summary>The override when there is one, else the original value.</summary>
        double Value { get; }
        /// <summary>The measured or computed value.</summary>
        double OriginalValue { get; }
        /// <summary>The value given by the user.</summary>
        double OverrideValue { get; }
        /// <summary>Whether the user gave a value.</summary>
        bool IsOverridden { get; }
        /// <summary>The abbreviation of the unit.</summary>
        string UomAbbreviation { get; }
    }

    /// <summary>A quantity of an entity, computed by a formula.</summary>
    public interface IQuantity : IOverridableValue
    {
        /// <summary>The formula in use: the override when there is one, else the default.</summary>
        string Formula { get; }
        /// <summary>The formula the entity gets from its item.</summary>
        string DefaultFormula { get; }
        /// <summary>The unit.</summary>
        UnitOfMeasurement UOM { get; }
        /// <summary>What the unit measures.</summary>
        UnitType UnitType { get; }
    }

    /// <summary>A cost of an item: a unit cost times one of its quantities.</summary>
    public interface ICost : ICloneable
    {
        /// <summary>The cost of one unit.</summary>
        double UnitCost { get; set; }
        /// <summary>The quantity that the unit cost applies to.</summary>
        TakeoffQuantityType QuantityType { get; set; }
        /// <summary>The computed cost.</summary>
        double OriginalValue { get; }
        /// <summary>The cost given by the user.</summary>
        double OverrideValue { get; set; }
        /// <summary>Whether the user gave the cost.</summary>
        bool IsOverridden { get; }

        /// <summary>Drops the cost given by the user.</summary>
        void ClearOverrideValue();
    }

    /// <summary>The time of an item: a unit time times one of its quantities.</summary>
    public interface ITime : ICloneable
    {
        /// <summary>The override when there is one, else the computed time.</summary>
        double Value { get; }
        /// <summary>The time for one unit.</summary>
        double UnitTime { get; set; }
        /// <summary>The unit of time.</summary>
        UnitOfMeasurement UOM { get; set; }
        /// <summary>The quantity that the unit time applies to.</summary>
        TakeoffQuantityType QuantityType { get; set; }
        /// <summary>The abbreviation of the unit.</summary>
        string UomAbbreviation { get; }
        /// <summary>The computed time.</summary>
        double OriginalValue { get; }
        /// <summary>The time given by the user.</summary>
        double OverrideValue { get; set; }
        /// <summary>Whether the user gave the time.</summary>
        bool IsOverridden { get; }

        /// <summary>Sets the unit from its abbreviation.</summary>
        void UpdateUOM(string uom);
        /// <summary>Drops the time given by the user.</summary>
        void ClearOverrideValue();
    }

    /// <summary>The takeoff tree of a project.</summary>
    public interface ITakeoffEntityProcessor
    {
        /// <summary>The root of the tree.</summary>
        ITakeoffRoot RootEntity { get; }

        /// <summary>The entity with the given number; null if there is none.</summary>
        ITakeoffEntity GetTakeoffEntity(int databaseID);
        /// <summary>The components of the given item.</summary>
        IEnumerable<ITakeoffComponent> GetCompnents(ITakeoffItem item);
        /// <summary>Whether any object has been measured.</summary>
        bool HasDefinedObject();
        /// <summary>The views of the object's sheet by address, and the address of the one shown.</summary>
        void GetViews(ITakeoffObject obj, out Dictionary<string, string> views, out string currentView);
        /// <summary>Shows the view with the given address of the entity's sheet.</summary>
        void PickView(ITakeoffEntity entity, string view);
    }
}
