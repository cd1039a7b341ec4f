using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Workbook.Utilities
{
    /// <summary>
    /// ObjectPropertyManger
    /// </summary>
    public class ObjectPropertyManager
    {
        #region Internal methods

        /// <summary>
        /// Get the formula of specified object property.
        /// </summary>
        /// <param name="propName">Object name.</param>
        /// <param name="hasQuotes">Specify whether the string has quotes</param>
        /// <returns>Specified formula content.</returns>
        internal static string GetSpecifiedObjectPropertyFormula(string propName, bool hasQuotes)
        {
            // The prefix is always prepended to the property name, so an empty name still yields
            // the bare prefix.
            string result = FormulaCalculator.Instance.ObjectPropertiesPrefix + propName;
            if (hasQuotes)
            {
                // Quotes wrap the whole prefixed name, so a quoted result is quote, prefix, name,
                // quote.
                result = FormulaCalculator.Instance.ObjectPropertiesQuote + result +
                    FormulaCalculator.Instance.ObjectPropertiesQuote;
            }
            return result;
        }

        /// <summary>
        /// Gets the name of value column corresponding to object property
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>Column name</returns>
        internal static string GetObjectPropertyValueColumnName(string propertyName)
        {
            // IsObjectPropertyValueColumn builds its pattern from this name, so both must change
            // together.
            return "ObjectProperty" + propertyName + "ValueColumn";
        }

        /// <summary>
        /// Gets the name of unit column corresponding to object property
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>Column name</returns>
        internal static string GetObjectPropertyUnitColumnName(string propertyName)
        {
            return "ObjectProperty" + propertyName + "UnitColumn";
        }

        /// <summary>
        /// Gets a flag to indicate whether the column is a ObjectProperty's value column
        /// </summary>
        /// <param name="column">WorkbookTreeList column to check</param>
        /// <returns>Flag to indicate if it is a ObjectProperty's value column</returns>
        internal static bool IsObjectPropertyValueColumn(Autodesk.Takeoff.Workbook.TreeList.WorkbookTreeListColumn column)
        {
            if (column == null)
            {
                return false;
            }
            // The pattern has no anchors, so any column name that contains this shape matches,
            // whatever comes before or after it.
            string pattern = GetObjectPropertyValueColumnName("[\\s\\w]+");
            // Matching ignores case, so column names that differ only in case are treated alike.
            return Regex.IsMatch(column.Name, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Gets a flag to indicate whether the column is a ObjectProperty's formatted unit column
        /// </summary>
        /// <param name="column">WorkbookTreeList column to check</param>
        /// <returns>Flag to indicate if it is a ObjectProperty's unit column</returns>
        internal static bool IsObjectPropertyUnitColumn(Autodesk.Takeoff.Workbook.TreeList.WorkbookTreeListColumn column)
        {
            if (column == null)
            {
                return false;
            }
            // Same unanchored, case-insensitive test as for value columns, built from the unit
            // column name.
            string pattern = GetObjectPropertyUnitColumnName("[\\s\\w]+");
            return Regex.IsMatch(column.Name, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Set the object properties of the node's entity.
        /// </summary>
        /// <param name="entity">Specify the node's entity.</param>
        /// <param name="q1Formula">Specify q1Formula of the node's entity.</param>
        /// <param name="q2Formula">Specify q2Formula of the node's entity.</param>
        internal static void SetFormulaObjectProperties(ITakeoffEntity entity, string q1Formula, string q2Formula)
        {
            // A single object only needs the given quantity formulas and those of its parent item
            // and that item's components, not its own.
            ITakeoffObject obj = entity as ITakeoffObject;
            if (obj != null)
            {
                IList<string> formulaList = GetFormulaList(obj, q1Formula, q2Formula, /*selfneeded*/false);
                ICollection<InstanceDwfProperty> allObjectProperties = ((ITakeoffEntity)obj).GetAllObjectProperties();
                IDictionary<string, InstanceDwfProperty> objectProperties = GetUsedObjectProperties(formulaList, allObjectProperties);
                // The object's property map is replaced wholesale, so properties no longer used by
                // any formula are dropped.
                obj.ObjectProperties = objectProperties;
                return;
            }
            ITakeoffItem item = entity as ITakeoffItem;
            ITakeoffComponent comp = entity as ITakeoffComponent;
            if (comp != null)
            {
                // A component is handled through its owning item, so every object under that item
                // is refreshed together.
                item = comp.Owner;
            }
            if (item != null)
            {
                IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> all = ((ITakeoffEntity)item).GetAllMappedObjectProperties();
                // Only children that are objects and have an entry in the mapped properties are
                // updated; the rest are left as they are.
                foreach (ITakeoffEntity childEntity in ((ITakeoffEntity)item).Children)
                {
                    ITakeoffObject childObject = childEntity as ITakeoffObject;
                    if (childObject != null)
                    {
                        // Here the child's own quantity formulas are included too, because the
                        // formulas come from the child rather than from the passed entity.
                        IList<string> formulaList = GetFormulaList(childObject, q1Formula, q2Formula, /*selfneeded*/true);
                        IList<InstanceDwfProperty> allObjectProperties = null;
                        if (all.TryGetValue(childObject, out allObjectProperties))
                        {
                            IDictionary<string, InstanceDwfProperty> objectProperties = GetUsedObjectProperties(formulaList, allObjectProperties);
                            childObject.ObjectProperties = objectProperties;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets all ObjectProperty names of the specified entity.
        /// In REVIT mode, only get instance properties of specified entity.
        /// </summary>
        /// <param name="entity">Specify the entity</param>
        /// <returns>All ObjectProperty names</returns>
        internal static IList<string> GetAllObjectPropertyNames(ITakeoffEntity entity)
        {
            IList<string> items = new List<string>();

            WorkbookControl control = CommonInterfacesProvider.Instance.Workbook;
            if (control == null || entity == null)
            {
                return items;
            }
            // In the Sheet filter, properties are read for the current section only; with no
            // section, the result stays empty.
            if (control.Filter == WorkbookFilter.Sheet)
            {
                string activeSectionHref = string.Empty;
                ITakeoffCore takeoffCore = CommonInterfacesProvider.Instance.TakeoffCore;
                if (takeoffCore != null)
                {
                    activeSectionHref = takeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                }
                if (!string.IsNullOrEmpty(activeSectionHref))
                {
                    // This replaces the empty list with whatever the entity returns for that
                    // section.
                    items = entity.GetAllObjectPropertyNames(activeSectionHref);
                }
            }
            else
            {
                items = entity.GetAllObjectPropertyNames();
            }
            return items;
        }

        /// <summary>
        /// Gets all mapped ObjectProperty names of the specified entity.
        /// In REVIT mode, only get instance properties of specified entity.
        /// </summary>
        /// <param name="entity">Specify the entity</param>
        /// <returns>All ObjectProperty names</returns>
        internal static IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> GetAllMappedObjectProperties(ITakeoffEntity entity)
        {
            IDictionary<ITakeoffObject, IList<InstanceDwfProperty>> items =
                new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>>();

            // Same section rule as GetAllObjectPropertyNames: Sheet without a current section gives
            // an empty dictionary.
            WorkbookControl control = CommonInterfacesProvider.Instance.Workbook;
            if (control == null || entity == null)
            {
                return items;
            }
            if (control.Filter == WorkbookFilter.Sheet)
            {
                string activeSectionHref = string.Empty;
                ITakeoffCore takeoffCore = CommonInterfacesProvider.Instance.TakeoffCore;
                if (takeoffCore != null)
                {
                    activeSectionHref = takeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                }
                if (!string.IsNullOrEmpty(activeSectionHref))
                {
                    items = entity.GetAllMappedObjectProperties(activeSectionHref);
                }
            }
            else
            {
                items = entity.GetAllMappedObjectProperties();
            }
            return items;
        }

        /// <summary>
        /// Gets all object properties(instance properties mapped and not mapped)
        /// In REVIT mode, only get instance properties of specified entity
        /// </summary>
        /// <param name="entity">Specified entity.</param>
        /// <returns>object properties</returns>
        internal static ICollection<InstanceDwfProperty> GetAllObjectProperties(ITakeoffEntity entity)
        {
            ICollection<InstanceDwfProperty> items = new List<InstanceDwfProperty>();

            // Same section rule: Sheet without a current section gives an empty collection.
            WorkbookControl control = CommonInterfacesProvider.Instance.Workbook;
            if (control == null || entity == null)
            {
                return items;
            }
            if (control.Filter == WorkbookFilter.Sheet)
            {
                string activeSectionHref = string.Empty;
                ITakeoffCore takeoffCore = CommonInterfacesProvider.Instance.TakeoffCore;
                if (takeoffCore != null)
                {
                    activeSectionHref = takeoffCore.TakeoffInstanceEditor.CurrentSectionHref;
                }
                if (!string.IsNullOrEmpty(activeSectionHref))
                {
                    items = entity.GetAllObjectProperties(activeSectionHref);
                }
            }
            else
            {
                items = entity.GetAllObjectProperties();
            }
            return items;
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Get the formula list of the entity.
        /// </summary>
        /// <param name="entity">Takeoff object.</param>
        /// <param name="q1Formula">Q1's formula content.</param>
        /// <param name="q2Formula">Q2's formula content.</param>
        /// <param name="selfNeeded">Indicates whether need entity's Q1 and Q2 formula.</param>
        /// <returns>Formula list</returns>
        private static IList<string> GetFormulaList(ITakeoffObject entity, string q1Formula, string q2Formula, bool selfNeeded)
        {
            //Construct a formula list with formulas;
            List<string> formulaList = new List<string>();
            // Empty formulas are skipped and duplicates are added once; order follows first
            // appearance.
            if (!string.IsNullOrEmpty(q1Formula) && !formulaList.Contains(q1Formula))
            {
                formulaList.Add(q1Formula);
            }
            if (!string.IsNullOrEmpty(q2Formula) && !formulaList.Contains(q2Formula))
            {
                formulaList.Add(q2Formula);
            }

            // With no entity, only the two passed formulas are returned.
            if (entity == null)
            {
                return formulaList;
            }
            if (selfNeeded)
            {
                SetFormula((ITakeoffEntity)entity, ref formulaList);
            }
            // Only a parent that is an item adds formulas; the components are read only when that
            // item is an assembly.
            ITakeoffItem item = ((ITakeoffEntity)entity).Parent as ITakeoffItem;
            if (item != null)
            {
                SetFormula(item, ref formulaList);
                if (((ITakeoffEntity)item).IsAssembly)
                {
                    foreach (ITakeoffComponent component in item.Assembly.Components)
                    {
                        SetFormula(component, ref formulaList);
                    }
                }
            }
            return formulaList;
        }

        /// <summary>
        /// Get the formula of the entity and set this formula content to the input list.
        /// </summary>
        /// <param name="entity">Takeoff entity.</param>
        /// <param name="formulas">The string list to save formula content.</param>
        /// <returns>Return the results whether set the content.</returns>
        private static bool SetFormula(ITakeoffEntity entity, ref List<string> formulas)
        {
            // Returns false and leaves the list unchanged when either argument is null.
            if (entity == null || formulas == null)
            {
                return false;
            }
            // Each quantity may be null, and its formula may be empty; both are skipped, and
            // duplicates are not added again.
            IQuantity quantity1 = entity.Quantity1;
            string formula1 = null;

            if (quantity1 != null)
            {
                formula1 = quantity1.Formula;
                if (!string.IsNullOrEmpty(formula1) && !formulas.Contains(formula1))
                {
                    formulas.Add(formula1);
                }
            }
            IQuantity quantity2 = entity.Quantity2;
            if (quantity2 != null)
            {
                string formula2 = quantity2.Formula;
                if (!string.IsNullOrEmpty(formula2) && !formulas.Contains(formula2))
                {
                    formulas.Add(formula2);
                }
            }
            return true;
        }

        /// <summary>
        /// Get the used object properties .
        /// </summary>
        /// <param name="formulas">The string list to save formula content.</param>
        /// <param name="allObjectProperties">All object properties.</param>
        /// <returns>Return the used object properties.</returns>
        private static IDictionary<string, InstanceDwfProperty> GetUsedObjectProperties(IList<string> formulas,
            ICollection<InstanceDwfProperty> allObjectProperties)
        {
            // Keys are property names; a name that appears twice in allObjectProperties would make
            // Add throw.
            IDictionary<string, InstanceDwfProperty> objectProperties = new Dictionary<string, InstanceDwfProperty>();
            string pattern;
            foreach (InstanceDwfProperty instanceDwfProperty in allObjectProperties)
            {
                // Escaping makes the quoted, prefixed name match as literal text, so characters in
                // the name have no regex meaning.
                pattern = Regex.Escape(GetSpecifiedObjectPropertyFormula(instanceDwfProperty.Name, true));
                foreach (string formula in formulas)
                {
                    // The first formula that mentions the property is enough; the rest are not
                    // checked.
                    if (IsMatch(formula, pattern))
                    {
                        objectProperties.Add(instanceDwfProperty.Name, instanceDwfProperty);
                        break;
                    }
                }
            }
            return objectProperties;
        }

        /// <summary>
        /// To determine whether the formula is matched with the  "{}" pattern.
        /// </summary>
        /// <param name="formula">Output formula.</param>
        /// <param name="pattern">Input conditions.</param>
        /// <returns>Return true if matched.</returns>
        private static bool IsMatch(string formula, string pattern)
        {
            // The match ignores case, so a formula may refer to the property in any letter case.
            if (Regex.IsMatch(formula, pattern, RegexOptions.IgnoreCase))
            {
                return true;
            }
            return false;
        }

        #endregion Private methods
    }
}
