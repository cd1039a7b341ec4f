using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Entities
{
    /// <summary>
    /// A node of the takeoff tree. Its state changes only through its project's entity processor, which raises
    /// the events of the change.
    /// </summary>
    public abstract class TakeoffEntity : ITakeoffEntity
    {
        private readonly List<ITakeoffEntity> mChildren = new List<ITakeoffEntity>();
        private readonly Dictionary<TakeoffValueType, DimensionValue> mValues = new Dictionary<TakeoffValueType, DimensionValue>();

        internal TakeoffEntity(TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula)
        {
            Processor = processor;
            DatabaseID = id;
            Name = name;
            Remarks = string.Empty;
            WBS = string.Empty;
            Visible = true;
            Filtered = true;
            LastModifiedTime = new LastModifiedTime(DateTime.Now);
            Quantity1 = new Quantity(this, 1, q1Formula, processor.DefaultUnit(q1Formula));
            Quantity2 = new Quantity(this, 2, q2Formula, processor.DefaultUnit(q2Formula));
            foreach (TakeoffValueType type in Enum.GetValues(typeof(TakeoffValueType)))
            {
                if (type != TakeoffValueType.None && type != TakeoffValueType.Cost)
                {
                    mValues[type] = new DimensionValue(this, type, processor.DefaultUnit(type.ToString()));
                }
            }
        }

        /// <summary>The tree the entity belongs to.</summary>
        public TakeoffEntityProcessor Processor { get; private set; }
        /// <summary>The number that identifies the entity in its project.</summary>
        public int DatabaseID { get; private set; }
        /// <summary>The kind of entity.</summary>
        public abstract TakeoffEntityType Type { get; }
        /// <summary>The name shown for the entity.</summary>
        public string Name { get; internal set; }
        /// <summary>The remarks written on the entity.</summary>
        public string Remarks { get; internal set; }
        /// <summary>The work breakdown code of the entity.</summary>
        public string WBS { get; internal set; }
        /// <summary>The entity that holds this one.</summary>
        public ITakeoffEntity Parent { get; internal set; }
        /// <summary>Whether the entity may not be changed.</summary>
        public bool Locked { get; set; }
        /// <summary>Whether the entity is shown.</summary>
        public bool Visible { get; set; }
        /// <summary>Whether the entity is selected.</summary>
        public bool Selected { get; set; }
        /// <summary>The first quantity.</summary>
        public IQuantity Quantity1 { get; private set; }
        /// <summary>The second quantity.</summary>
        public IQuantity Quantity2 { get; private set; }

        /// <summary>The entities that this one holds.</summary>
        public IList<ITakeoffEntity> Children
        {
            get { return mChildren.AsReadOnly(); }
        }

        internal List<ITakeoffEntity> ChildList
        {
            get { return mChildren; }
        }

        /// <summary>Whether the entity is an item made of components.</summary>
        public virtual bool IsAssembly
        {
            get { return false; }
        }

        /// <summary>The material cost of the entity and all it holds.</summary>
        public double MaterialTotalCost
        {
            get { return CostTotal(i => i.MaterialCost); }
        }

        /// <summary>The labor cost of the entity and all it holds.</summary>
        public double LaborTotalCost
        {
            get { return CostTotal(i => i.LaborCost); }
        }

        /// <summary>The subcontractor cost of the entity and all it holds.</summary>
        public double SubcontractorTotalCost
        {
            get { return CostTotal(i => i.SubcontractorCost); }
        }

        /// <summary>The equipment cost of the entity and all it holds.</summary>
        public double EquipmentTotalCost
        {
            get { return CostTotal(i => i.EquipmentCost); }
        }

        /// <summary>The sum of the four costs.</summary>
        public double TotalCost
        {
            get { return MaterialTotalCost + LaborTotalCost + SubcontractorTotalCost + EquipmentTotalCost; }
        }

        /// <summary>The measured value of the given type; null for None and Cost.</summary>
        public IOverridableValue GetValue(TakeoffValueType type)
        {
            DimensionValue value;
            return mValues.TryGetValue(type, out value) ? value : null;
        }

        internal DimensionValue Dimension(TakeoffValueType type)
        {
            return (DimensionValue)GetValue(type);
        }

        /// <summary>The names of the drawing properties of the objects under the entity.</summary>
        public IList<string> GetAllObjectPropertyNames()
        {
            return GetAllObjectPropertyNames(null);
        }

        /// <summary>The names of the drawing properties of the objects under the entity on the given sheet.</summary>
        public IList<string> GetAllObjectPropertyNames(string sectionHref)
        {
            List<string> names = new List<string>();
            foreach (InstanceDwfProperty property in GetAllObjectProperties(sectionHref))
            {
                names.Add(property.Name);
            }
            return names;
        }

        /// <summary>The drawing properties of each object under the entity.</summary>
        public IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties()
        {
            return GetAllMappedObjectProperties(null);
        }

        /// <summary>The drawing properties of each object under the entity on the given sheet.</summary>
        public IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(string sectionHref)
        {
            Dictionary<ITakeoffObject, IList<InstanceDwfProperty>> result = new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();
            foreach (TakeoffObject obj in GetObjects())
            {
                if (sectionHref == null || obj.IsOnSection(sectionHref))
                {
                    result[obj] = new List<InstanceDwfProperty>(obj.AllProperties);
                }
            }
            return result;
        }

        /// <summary>The drawing properties of the objects under the entity, one per name.</summary>
        public ICollection<InstanceDwfProperty> GetAllObjectProperties()
        {
            return GetAllObjectProperties(null);
        }

        /// <summary>The drawing properties of the objects under the entity on the given sheet, one per name.</summary>
        public ICollection<InstanceDwfProperty> GetAllObjectProperties(string sectionHref)
        {
            List<InstanceDwfProperty> result = new List<InstanceDwfProperty>();
            foreach (IList<InstanceDwfProperty> properties in GetAllMappedObjectProperties(sectionHref).Values)
            {
                foreach (InstanceDwfProperty property in properties)
                {
                    if (!result.Contains(property))
                    {
                        result.Add(property);
                    }
                }
            }
            return result;
        }

        /// <summary>The objects under the entity, itself included.</summary>
        public IEnumerable<TakeoffObject> GetObjects()
        {
            TakeoffObject self = this as TakeoffObject;
            if (self != null)
            {
                yield return self;
            }
            foreach (TakeoffEntity child in mChildren)
            {
                foreach (TakeoffObject obj in child.GetObjects())
                {
                    yield return obj;
                }
            }
        }

        /// <summary>
        /// Computes a formula with the entity's measured values and drawing properties; an empty formula is 0,
        /// a broken one NaN.
        /// </summary>
        public double Calculate(string formula)
        {
            if (string.IsNullOrEmpty(formula) || formula.Trim().Length == 0)
            {
                return 0;
            }
            TakeoffEntity source = ValueSource;
            return Autodesk.Takeoff.Formula.Formula.Calculate(formula, (name, property) =>
            {
                if (property)
                {
                    return source.PropertyValue(name);
                }
                IOverridableValue value = source.GetValue(TakeoffValueConverter.StringToValueType(name));
                return value != null ? value.Value : double.NaN;
            });
        }

        /// <summary>The entity whose values a formula of this one reads.</summary>
        protected virtual TakeoffEntity ValueSource
        {
            get { return this; }
        }

        /// <summary>
        /// The value of the named drawing property: as with the measured values, the sum over the objects under the
        /// entity that have it.
        /// </summary>
        protected virtual double PropertyValue(string name)
        {
            double sum = 0;
            foreach (TakeoffObject obj in GetObjects())
            {
                double value = obj.PropertyValue(name);
                sum += double.IsNaN(value) ? 0 : value;
            }
            return sum;
        }

        /// <summary>The cost of the given kind: by default the sum over the children.</summary>
        protected virtual double CostTotal(Func<ITakeoffItem, ICost> cost)
        {
            double sum = 0;
            foreach (TakeoffEntity child in mChildren)
            {
                sum += child.CostTotal(cost);
            }
            return sum;
        }

        /// <summary>The name of the entity.</summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>Whether the entity passes the filter of the takeoff list; true until a filter is applied.</summary>
        public bool Filtered { get; set; }
        /// <summary>Whether the entity came from a template (the catalog).</summary>
        public bool FromTemplate { get; internal set; }
        /// <summary>When the entity was changed last.</summary>
        public LastModifiedTime LastModifiedTime { get; internal set; }
        /// <summary>Whether the entity is an object taken off from a model with its properties.</summary>
        public bool IsAutoTakeoff { get; internal set; }
        /// <summary>The fields that a template gave the entity: values by name.</summary>
        internal Dictionary<string, string> Fields { get; private set; } = new Dictionary<string, string>();

        /// <summary>The number of the entities that this one holds.</summary>
        public int Count
        {
            get { return mChildren.Count; }
        }

        /// <summary>Whether the entity may hold the given one; by default it holds none.</summary>
        public virtual bool CanAddChild(ITakeoffEntity entity)
        {
            return false;
        }

        /// <summary>Whether the entity is a group or an item (not a component) that is not this one or above it.</summary>
        protected bool CanHoldGroupOrItem(ITakeoffEntity entity)
        {
            if (!(entity is ITakeoffGroup || entity is ITakeoffItem) || entity is ITakeoffComponent)
            {
                return false;
            }
            for (ITakeoffEntity current = this; current != null; current = current.Parent)
            {
                if (current == entity)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Takes the state of the given entity, which this one replaces or copies: texts, states, quantities and
        /// measured values, and the place under the same parent.
        /// </summary>
        internal virtual void CopyStateFrom(TakeoffEntity source)
        {
            Name = source.Name;
            Remarks = source.Remarks;
            WBS = source.WBS;
            Parent = source.Parent;
            Locked = source.Locked;
            Visible = source.Visible;
            Filtered = source.Filtered;
            FromTemplate = source.FromTemplate;
            IsAutoTakeoff = source.IsAutoTakeoff;
            LastModifiedTime = source.LastModifiedTime;
            Fields = new Dictionary<string, string>(source.Fields);
            Quantity[] quantities = { (Quantity)Quantity1, (Quantity)source.Quantity1, (Quantity)Quantity2, (Quantity)source.Quantity2 };
            for (int i = 0; i < quantities.Length; i += 2)
            {
                quantities[i].DefaultFormula = quantities[i + 1].DefaultFormula;
                quantities[i].OverrideFormula = quantities[i + 1].OverrideFormula;
                quantities[i].UOM = quantities[i + 1].UOM;
            }
            foreach (KeyValuePair<TakeoffValueType, DimensionValue> value in mValues)
            {
                DimensionValue other = source.mValues[value.Key];
                value.Value.Measured = other.Measured;
                value.Value.Override = other.Override;
                value.Value.UOM = other.UOM;
            }
        }
    }

    /// <summary>The root of the takeoff tree.</summary>
    public class TakeoffRoot : TakeoffEntity, ITakeoffRoot
    {
        internal TakeoffRoot(TakeoffEntityProcessor processor) : base(processor, 0, "Takeoff", string.Empty, string.Empty)
        {
        }

        /// <summary>Summary.</summary>
        public override TakeoffEntityType Type
        {
            get { return TakeoffEntityType.Summary; }
        }

        /// <summary>The root holds groups and items.</summary>
        public override bool CanAddChild(ITakeoffEntity entity)
        {
            return CanHoldGroupOrItem(entity);
        }
    }

    /// <summary>A group of items.</summary>
    public class TakeoffGroup : TakeoffEntity, ITakeoffGroup
    {
        internal TakeoffGroup(TakeoffEntityProcessor processor, int id, string name) : base(processor, id, name, string.Empty, string.Empty)
        {
        }

        /// <summary>Category.</summary>
        public override TakeoffEntityType Type
        {
            get { return TakeoffEntityType.Category; }
        }

        /// <summary>A group holds groups and items, but none of the groups above it.</summary>
        public override bool CanAddChild(ITakeoffEntity entity)
        {
            return CanHoldGroupOrItem(entity);
        }
    }

    /// <summary>
    /// A takeoff item: its objects are its children, its components its assembly. Its quantities sum its
    /// objects'; its costs and time apply a unit rate to one of them.
    /// </summary>
    public class TakeoffItem : TakeoffEntity, ITakeoffItem, ITakeoffAssembly
    {
        private readonly List<ITakeoffComponent> mComponents = new List<ITakeoffComponent>();

        internal TakeoffItem(TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula, Color color)
            : base(processor, id, name, q1Formula, q2Formula)
        {
            Color = color;
            MaterialCost = new Cost(this);
            LaborCost = new Cost(this);
            SubcontractorCost = new Cost(this);
            EquipmentCost = new Cost(this);
            Time = new Time(this);
        }

        /// <summary>Item.</summary>
        public override TakeoffEntityType Type
        {
            get { return TakeoffEntityType.Item; }
        }

        /// <summary>The colour the item is drawn in.</summary>
        public Color Color { get; internal set; }
        /// <summary>The material cost.</summary>
        public ICost MaterialCost { get; internal set; }
        /// <summary>The labor cost.</summary>
        public ICost LaborCost { get; internal set; }
        /// <summary>The subcontractor cost.</summary>
        public ICost SubcontractorCost { get; internal set; }
        /// <summary>The equipment cost.</summary>
        public ICost EquipmentCost { get; internal set; }
        /// <summary>The time to do the item.</summary>
        public ITime Time { get; internal set; }
        /// <summary>Whether all the item's objects were assigned to other items.</summary>
        public bool EmptyByAssignment { get; internal set; }

        /// <summary>The item itself holds its components.</summary>
        public ITakeoffAssembly Assembly
        {
            get { return this; }
        }

        /// <summary>The components of the item.</summary>
        public IList<ITakeoffComponent> Components
        {
            get { return mComponents.AsReadOnly(); }
        }

        internal List<ITakeoffComponent> ComponentList
        {
            get { return mComponents; }
        }

        /// <summary>Whether the item has components.</summary>
        public override bool IsAssembly
        {
            get { return mComponents.Count > 0; }
        }

        /// <summary>The value of the given quantity; 0 for any other type or a broken formula.</summary>
        public double QuantityValue(TakeoffQuantityType type)
        {
            IQuantity quantity = type == TakeoffQuantityType.One ? Quantity1 : (type == TakeoffQuantityType.Two ? Quantity2 : null);
            return quantity == null || double.IsNaN(quantity.Value) ? 0 : quantity.Value;
        }

        /// <summary>Whether the item was taken off from a model.</summary>
        public bool IsModelTakeoff { get; internal set; }

        /// <summary>The kind of the item: the kind its objects must be of.</summary>
        internal virtual TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.Item; }
        }

        /// <summary>The name of the item's type.</summary>
        public virtual string NameOfType
        {
            get { return "Item"; }
        }

        /// <summary>The number of components.</summary>
        public int ComponentCount
        {
            get { return mComponents.Count; }
        }

        /// <summary>Whether objects of other items are assigned to the item.</summary>
        public bool Assigned
        {
            get { return AssignedItem.Count > 0; }
        }

        /// <summary>The items whose objects are assigned to the item.</summary>
        public IList<ITakeoffItem> AssignedItem
        {
            get { return Processor.GetAssignedItems(this); }
        }

        /// <summary>An item holds objects of its own kind.</summary>
        public override bool CanAddChild(ITakeoffEntity entity)
        {
            TakeoffObject obj = entity as TakeoffObject;
            return obj != null && obj.Kind == Kind;
        }

        /// <summary>Takes the colour, costs, time, flags and components of the given item too.</summary>
        internal override void CopyStateFrom(TakeoffEntity source)
        {
            base.CopyStateFrom(source);
            TakeoffItem item = (TakeoffItem)source;
            Color = item.Color;
            EmptyByAssignment = item.EmptyByAssignment;
            IsModelTakeoff = item.IsModelTakeoff;
            MaterialCost = CopyCost(item.MaterialCost, new Cost(this));
            LaborCost = CopyCost(item.LaborCost, new Cost(this));
            SubcontractorCost = CopyCost(item.SubcontractorCost, new Cost(this));
            EquipmentCost = CopyCost(item.EquipmentCost, new Cost(this));
            Time time = (Time)CopyCost((Cost)item.Time, new Time(this));
            time.UOM = item.Time.UOM;
            Time = time;
            foreach (TakeoffComponent component in item.ComponentList)
            {
                TakeoffComponent copy = new TakeoffComponent(Processor, component.DatabaseID, component.Name, this);
                copy.CopyStateFrom(component);
                copy.Parent = this;
                mComponents.Add(copy);
            }
        }

        private static Cost CopyCost(ICost source, Cost copy)
        {
            copy.UnitCost = source.UnitCost;
            copy.QuantityType = source.QuantityType;
            if (source.IsOverridden)
            {
                copy.OverrideValue = source.OverrideValue;
            }
            return copy;
        }

        /// <summary>The item's cost of the kind with that of its components.</summary>
        protected override double CostTotal(Func<ITakeoffItem, ICost> cost)
        {
            double sum = ((Cost)cost(this)).Value;
            foreach (TakeoffComponent component in mComponents)
            {
                sum += component.CostTotal(cost);
            }
            return sum;
        }
    }

    /// <summary>
    /// A component of an assembly item: an item of its own whose formulas read the values of its owner.
    /// </summary>
    public class TakeoffComponent : TakeoffItem, ITakeoffComponent
    {
        internal TakeoffComponent(TakeoffEntityProcessor processor, int id, string name, TakeoffItem owner)
            : base(processor, id, name, owner.Quantity1.Formula, string.Empty, owner.Color)
        {
            Owner = owner;
            Parent = owner;
        }

        /// <summary>Component.</summary>
        public override TakeoffEntityType Type
        {
            get { return TakeoffEntityType.Component; }
        }

        /// <summary>The item that the component belongs to.</summary>
        public ITakeoffItem Owner { get; private set; }
        /// <summary>The number of the item that a template made the component of; 0 for none.</summary>
        internal int ItemID { get; set; }

        /// <summary>Takes the item it was made of too.</summary>
        internal override void CopyStateFrom(TakeoffEntity source)
        {
            base.CopyStateFrom(source);
            ItemID = ((TakeoffComponent)source).ItemID;
        }

        /// <summary>The owner's values.</summary>
        protected override TakeoffEntity ValueSource
        {
            get { return (TakeoffEntity)Owner; }
        }
    }

    /// <summary>
    /// A measured object of an item, on a sheet, with the values measured and the drawing properties read.
    /// </summary>
    public class TakeoffObject : TakeoffEntity, ITakeoffObject
    {
        private IDictionary<string, InstanceDwfProperty> mObjectProperties = new Dictionary<string, InstanceDwfProperty>();

        internal TakeoffObject(TakeoffEntityProcessor processor, int id, string name, TakeoffItem item, string sectionHref)
            : base(processor, id, name, item.Quantity1.Formula, item.Quantity2.Formula)
        {
            SectionHref = sectionHref ?? string.Empty;
            Complexity = 1;
            AllProperties = new List<InstanceDwfProperty>();
            ((Quantity)Quantity1).UOM = item.Quantity1.UOM;
            ((Quantity)Quantity2).UOM = item.Quantity2.UOM;
            Dimension(TakeoffValueType.Count).Measured = 1;
            MapArea = MapLength = MapVolume = MapHeight = MapThickness = string.Empty;
        }

        /// <summary>Object.</summary>
        public override TakeoffEntityType Type
        {
            get { return TakeoffEntityType.Object; }
        }

        /// <summary>The address of the sheet the object was measured on.</summary>
        public string SectionHref { get; private set; }

        /// <summary>The mark of the object on its sheet; none when it was measured on no sheet.</summary>
        public IList<Markup> MarkupInstanceBrokerList
        {
            get { return SectionHref.Length == 0 ? new Markup[0] : new Markup[] { new Markup(SectionHref, this) }; }
        }
        /// <summary>The factor by which the object is harder than usual.</summary>
        public double Complexity { get; internal set; }
        /// <summary>All the drawing properties of the object.</summary>
        public List<InstanceDwfProperty> AllProperties { get; private set; }

        /// <summary>The drawing properties that the quantity formulas use, by name.</summary>
        public IDictionary<string, InstanceDwfProperty> ObjectProperties
        {
            get { return mObjectProperties; }
            set { mObjectProperties = value ?? new Dictionary<string, InstanceDwfProperty>(); }
        }

        /// <summary>Whether the object lies on the given sheet.</summary>
        public bool IsOnSection(string sectionHref)
        {
            return string.Equals(SectionHref, sectionHref ?? string.Empty, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The kind of the object: that of the items it may be under.</summary>
        internal virtual TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.Item; }
        }

        /// <summary>The name of the object's type.</summary>
        public virtual string NameOfType
        {
            get { return "Object"; }
        }

        /// <summary>Whether the object is of a defined type.</summary>
        public bool Defined
        {
            get { return !(this is IUndefinedTakeoffObject); }
        }

        /// <summary>The items the object was assigned from.</summary>
        public IList<ITakeoffItem> AssignmentHistory
        {
            get { return Processor.GetAssignmentHistory(this); }
        }

        /// <summary>The drawing property that the object's area is read from; empty for none.</summary>
        public string MapArea { get; internal set; }
        /// <summary>The drawing property that the object's length is read from; empty for none.</summary>
        public string MapLength { get; internal set; }
        /// <summary>The drawing property that the object's volume is read from; empty for none.</summary>
        public string MapVolume { get; internal set; }
        /// <summary>The drawing property that the object's height is read from; empty for none.</summary>
        public string MapHeight { get; internal set; }
        /// <summary>The drawing property that the object's thickness is read from; empty for none.</summary>
        public string MapThickness { get; internal set; }

        /// <summary>Takes the sheet, complexity, drawing properties and mappings of the given object too.</summary>
        internal override void CopyStateFrom(TakeoffEntity source)
        {
            base.CopyStateFrom(source);
            TakeoffObject obj = (TakeoffObject)source;
            SectionHref = obj.SectionHref;
            Complexity = obj.Complexity;
            AllProperties.AddRange(obj.AllProperties);
            ObjectProperties = new Dictionary<string, InstanceDwfProperty>(obj.ObjectProperties);
            MapArea = obj.MapArea;
            MapLength = obj.MapLength;
            MapVolume = obj.MapVolume;
            MapHeight = obj.MapHeight;
            MapThickness = obj.MapThickness;
        }

        /// <summary>The value of the named drawing property, the used ones first.</summary>
        protected override double PropertyValue(string name)
        {
            InstanceDwfProperty used;
            if (mObjectProperties.TryGetValue(name, out used))
            {
                return NativeNumber.Parse(used.NativeValue);
            }
            InstanceDwfProperty property = AllProperties.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            return property != null ? NativeNumber.Parse(property.NativeValue) : double.NaN;
        }

        /// <summary>The object's share of its item's cost: the unit cost times the object's quantity.</summary>
        protected override double CostTotal(Func<ITakeoffItem, ICost> cost)
        {
            ITakeoffItem item = Parent as ITakeoffItem;
            if (item == null)
            {
                return 0;
            }
            ICost itemCost = cost(item);
            IQuantity quantity = itemCost.QuantityType == TakeoffQuantityType.One ? Quantity1 : (itemCost.QuantityType == TakeoffQuantityType.Two ? Quantity2 : null);
            return quantity == null || double.IsNaN(quantity.Value) ? 0 : itemCost.UnitCost * quantity.Value;
        }
    }
}
