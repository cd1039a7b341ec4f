using Autodesk.Takeoff.Calculate.Calculator;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate.Engine
{
    /// <summary>How the calculators compute: for a purpose of its own, on the quantities of the takeoff tree.</summary>
    public abstract class TakeoffCalculateEngine
    {
    }

    /// <summary>The engine of publishing: the quantities over every sheet of the project.</summary>
    public class PublishToDWFEngine : TakeoffCalculateEngine
    {
    }

    /// <summary>The engine of the workbook: totals as the workbook shows them.</summary>
    public class WorkbookEngine : TakeoffCalculateEngine
    {
    }
}

namespace Autodesk.Takeoff.Calculate.Calculator
{
    /// <summary>Computes the first quantity of an entity: for groups and the root, the sum over what they hold.</summary>
    public class TakeoffEntityCalculator
    {
        /// <summary>Creates the calculator that computes with the engine.</summary>
        public TakeoffEntityCalculator(TakeoffCalculateEngine engine)
        {
            Engine = engine;
        }

        /// <summary>The engine the calculator computes with.</summary>
        public TakeoffCalculateEngine Engine { get; private set; }

        /// <summary>
        /// Adds the entity's first quantity to quantity (a quantity that cannot be computed counts as 0), and
        /// what the user's override adds to the computed quantity to margin.
        /// </summary>
        public virtual void CalculateSectionQuantity(ITakeoffEntity entity, ref double quantity, ref double margin)
        {
            foreach (ITakeoffEntity child in entity.Children)
            {
                CalculateSectionQuantity(child, ref quantity, ref margin);
            }
        }

        /// <summary>The total cost of the entity: the sum of the item costs under it (an item's components are in its cost).</summary>
        public double CalculateTotalCost(ITakeoffEntity entity)
        {
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                return item.TotalCost;
            }
            double total = 0;
            foreach (ITakeoffEntity child in entity.Children)
            {
                total += CalculateTotalCost(child);
            }
            return total;
        }

        /// <summary>Adds the value of the quantity and what its override adds.</summary>
        protected static void Add(IQuantity value, ref double quantity, ref double margin)
        {
            if (value != null && !double.IsNaN(value.Value))
            {
                quantity += value.Value;
                if (value.IsOverridden && !double.IsNaN(value.OriginalValue))
                {
                    margin += value.Value - value.OriginalValue;
                }
            }
        }
    }

    /// <summary>Computes the first quantity of an item from its own quantity.</summary>
    public class TakeoffItemCalculator : TakeoffEntityCalculator
    {
        /// <summary>Creates the calculator that computes with the engine.</summary>
        public TakeoffItemCalculator(TakeoffCalculateEngine engine) : base(engine)
        {
        }

        /// <summary>Adds the item's first quantity.</summary>
        public override void CalculateSectionQuantity(ITakeoffEntity entity, ref double quantity, ref double margin)
        {
            Add(entity.Quantity1, ref quantity, ref margin);
        }
    }

    /// <summary>Computes the first quantity of an item with components: the item's and its components'.</summary>
    public class TakeoffAssemblyCalculator : TakeoffItemCalculator
    {
        /// <summary>Creates the calculator that computes with the engine.</summary>
        public TakeoffAssemblyCalculator(TakeoffCalculateEngine engine) : base(engine)
        {
        }

        /// <summary>Adds the item's first quantity and that of each component.</summary>
        public override void CalculateSectionQuantity(ITakeoffEntity entity, ref double quantity, ref double margin)
        {
            base.CalculateSectionQuantity(entity, ref quantity, ref margin);
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                foreach (ITakeoffComponent component in item.Assembly.Components)
                {
                    Add(component.Quantity1, ref quantity, ref margin);
                }
            }
        }
    }

    /// <summary>Computes the first quantity of an object from what was measured on it.</summary>
    public class TakeoffObjectCalculator : TakeoffEntityCalculator
    {
        /// <summary>Creates the calculator that computes with the engine.</summary>
        public TakeoffObjectCalculator(TakeoffCalculateEngine engine) : base(engine)
        {
        }

        /// <summary>Adds the object's first quantity.</summary>
        public override void CalculateSectionQuantity(ITakeoffEntity entity, ref double quantity, ref double margin)
        {
            Add(entity.Quantity1, ref quantity, ref margin);
        }
    }
}

namespace Autodesk.Takeoff.Calculate
{
    /// <summary>Gives each entity the calculator of its kind.</summary>
    public static class TakeoffCalculatorManager
    {
        /// <summary>The calculator of the entity's kind: object, assembly item, item, or any other entity.</summary>
        public static TakeoffEntityCalculator GetTakeoffCalculator(ITakeoffEntity entity, TakeoffCalculateEngine engine)
        {
            if (entity is ITakeoffObject)
            {
                return new TakeoffObjectCalculator(engine);
            }
            if (entity is ITakeoffItem)
            {
                return entity.IsAssembly ? new TakeoffAssemblyCalculator(engine) : new TakeoffItemCalculator(engine);
            }
            return new TakeoffEntityCalculator(engine);
        }
    }
}
