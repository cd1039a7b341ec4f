using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Calculate.Engine
{
    /// <summary>How totals are computed: the base of the calculation engines.</summary>
    public abstract class CalculationEngine
    {
        /// <summary>The total cost of an item.</summary>
        public virtual double ItemTotalCost(ITakeoffItem item)
        {
            return item.TotalCost;
        }
    }

    /// <summary>Totals as they are published: from the items' own costs.</summary>
    public class PublishToDWFEngine : CalculationEngine
    {
    }

    /// <summary>Totals as the workbook shows them.</summary>
    public class WorkbookEngine : CalculationEngine
    {
    }
}

namespace Autodesk.Takeoff.Calculate.Calculator
{
    using Autodesk.Takeoff.Calculate.Engine;

    /// <summary>Computes the totals of a takeoff tree with an engine.</summary>
    public class TakeoffEntityCalculator
    {
        private readonly CalculationEngine mEngine;

        internal TakeoffEntityCalculator(CalculationEngine engine)
        {
            mEngine = engine;
        }

        /// <summary>The total cost of the entity: the sum of the item costs under it (an item's components are in its cost).</summary>
        public double CalculateTotalCost(ITakeoffEntity entity)
        {
            ITakeoffItem item = entity as ITakeoffItem;
            if (item != null)
            {
                return mEngine.ItemTotalCost(item);
            }
            double total = 0;
            foreach (ITakeoffEntity child in entity.Children)
            {
                total += CalculateTotalCost(child);
            }
            return total;
        }
    }
}

namespace Autodesk.Takeoff.Calculate
{
    using Autodesk.Takeoff.Calculate.Calculator;
    using Autodesk.Takeoff.Calculate.Engine;

    /// <summary>Hands out the calculators of takeoff trees.</summary>
    public static class TakeoffCalculatorManager
    {
        /// <summary>The calculator of the tree under the root, with the engine.</summary>
        public static TakeoffEntityCalculator GetTakeoffCalculator(ITakeoffEntity root, CalculationEngine engine)
        {
            return new TakeoffEntityCalculator(engine);
        }
    }
}
