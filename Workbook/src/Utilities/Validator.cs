using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Formula;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using TreeList = Autodesk.Takeoff.Workbook.TreeList;

namespace Autodesk.Takeoff.Workbook.Utilities
{
    /// <summary>
    /// Validator provides method to check value on EditValueChanged event occurred.
    /// </summary>
    public class Validator
    {
        #region internal operation
        /// <summary>
        /// Show the FormulaEditor Dialog
        /// </summary>
        /// <param name="entity">TakeoffEntity</param>
        /// <param name="node">WorkbookTreeListNode</param>
        /// <param name="column">WorkbookTreeListColumn</param>
        /// <param name="quantityName">column value</param>
        /// <param name="formula">input formula</param>
        /// <returns>output formaula</returns>
        internal static string ShowFormulaDlg(ITakeoffEntity entity, TreeList.WorkbookTreeListNode node, TreeList.WorkbookTreeListColumn column, string quantityName, string formula)
        {
            // The original formula is returned unchanged when there is no column, no focused node
            // in the workbook, or no entity, and in that case no dialog is shown.
            if (column == null || CommonInterfacesProvider.Instance.Workbook.FocusedNode == null || entity == null) 
            {
                return formula; 
            }

            string editStringInFormulaEditor = formula;
            if (editStringInFormulaEditor != null)
            {
                // The editor is given the expression without its leading "=" characters, and the
                // result gets a single "=" added back. For example, "==A+B" is edited as "A+B"
                // and, if accepted, comes back as "=A+B".
                editStringInFormulaEditor = editStringInFormulaEditor.TrimStart("=".ToCharArray());                
            }

            ReadOnlyCollection<string> supportedQTOValues = new ReadOnlyCollection<string>(GetQTOValues());
            ReadOnlyCollection<string> supportedObjectProperty = new ReadOnlyCollection<string>(ObjectPropertyManager.GetAllObjectPropertyNames(entity));
     
            using (FormulaEditor formulaeditor = new FormulaEditor(
                FormulaCalculator.Instance.SupportedOperators,
                FormulaCalculator.Instance.SupportedMathFunctions,
                supportedQTOValues,
                supportedObjectProperty, 
                editStringInFormulaEditor,
                quantityName,
                entity.Name))
            {
                formulaeditor.StartPosition = FormStartPosition.CenterParent;
                System.Windows.Forms.DialogResult result = formulaeditor.ShowDialog();
                // Cancel or No keeps the caller's formula exactly as it was, including any leading
                // "=". Any other result returns the editor's expression.
                if (result == DialogResult.Cancel || result == DialogResult.No)
                {
                    return formula;
                }
                else
                {
                    return "=" + formulaeditor.Expression; 
                }
            }
        }

        /// <summary>
        /// Get the all string values of quantity value type.
        /// </summary>
        /// <returns>A sting list which has all quantity value type string. </returns>
        internal static List<string> GetQTOValues()
        {
            List<string> valueTypeList = new List<string>();
            // Count is skipped, so the list holds the display names of every other
            // TakeoffValueType, in enum order.
            foreach (TakeoffValueType valueType in Enum.GetValues(typeof(TakeoffValueType)))
            {
                //quantity value count and quantity value, so here filter the 'Count'
                if (valueType == TakeoffValueType.Count)
                {
                    continue;
                }

                string name = TakeoffValueConverter.ValueTypeToString(valueType);
                valueTypeList.Add(name);                
            }
            return valueTypeList;
        }

        /// <summary>
        /// Validate the formula.
        /// </summary>
        /// <param name="formulaObject">a variant parameter for formula.</param>
        /// <returns></returns>
        internal static bool ValidateFormula(object formulaObject, ITakeoffEntity entity, string oldFormula)
        {
            // Returns false both for invalid input and for no change. After leading "=" characters
            // are trimmed, a value equal to oldFormula returns false. For example, "=A" against
            // "A" returns false, so oldFormula is compared without its "=".
            if (formulaObject == null)
            {
                return false;
            }
            string formulaString = formulaObject.ToString();
            if (formulaString == null)
            {
                return false;
            }
            formulaString = formulaString.TrimStart("=".ToCharArray());
            if (string.Equals(formulaString, oldFormula))
            {
                return false;
            }

            // An empty formula, such as a lone "=", is accepted without parsing so that the
            // formula can be cleared.
            if (formulaString == string.Empty)
            {
                return true;
            }
           

            ReadOnlyCollection<string> supportedQTOValues = GetQTOValues().AsReadOnly();
            ReadOnlyCollection<string> supportedObjectProperty = new ReadOnlyCollection<string>(ObjectPropertyManager.GetAllObjectPropertyNames(entity));

            Collection<string> returnErrMsgs = new Collection<string>();            
            Autodesk.Takeoff.Formula.Formula formula = new Autodesk.Takeoff.Formula.Formula();

            if (! formula.SetExpression(formulaString, supportedQTOValues, supportedObjectProperty,  ref returnErrMsgs))
            {
                // Only the first error message is shown. SetExpression is expected to supply at
                // least one message when it fails.
                ErrMsgReporter.ShowExcliamMsgBox(returnErrMsgs[0]);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validate the name.
        /// </summary>
        /// <param name="newName">the new string to be validated as name</param>
        /// <param name="entity">the item to be validated with</param>
        /// <returns>true if new name is valid, otherwise false</returns>
        internal static bool ValidateName(string newName, ITakeoffEntity entity)
        {
            // Entities without a parent, including top-level ones, are always rejected.
            if (entity == null)
            {
                return false;
            }

            ITakeoffEntity parentEntity = entity.Parent;
            if (parentEntity == null)
            {
                return false;
            }

            List<string> siblingNames = new List<string>();
            foreach (ITakeoffEntity item in parentEntity.Children)
            {
                // The entity itself is excluded, so keeping its current name does not count as a
                // duplicate. Siblings are compared by reference.
                if (item == entity)
                {
                    continue;
                }
                siblingNames.Add(item.Name);
            }

            // The group check comes first, so an entity that implements several of these
            // interfaces is validated as a Group. Any other type is validated as None.
            NameType itemType = NameType.None;
            if (entity is ITakeoffGroup)
            {
                itemType = NameType.Group;
            }
            else if (entity is ITakeoffItem)
            {
                itemType = NameType.Item;
            }
            else if (entity is ITakeoffObject)
            {
                itemType = NameType.Object;
            }

            return EntityNameValidator.CheckName(newName, siblingNames, itemType);        
        }


        /// <summary>
        /// Validate the unit.
        /// </summary>
        /// <param name="unit">a variant parameter for unit</param>
        /// <param name="units">string units</param>
        /// <returns>return true if unit is valid, otherwise false.</returns>
        internal static bool ValidateUnit(object unit, ICollection<string> units)
        {            
            // Only strings are accepted. The match is case-insensitive in the current culture, and
            // an empty units collection rejects everything.
            string tmpUnit = unit as string;
            if (tmpUnit == null)
            {
                return false;
            }

            foreach (string item in units)
            {
                if (string.Equals(tmpUnit, item, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Validate the complexity.
        /// </summary>        
        /// <param name="complexity">a double value indicate the complexity</param>
        /// <returns>true if the complexity is valid</returns>
        internal static bool ValidateComplexity(double complexity)
        {
            // The value is rounded to 2 decimals, and the result must be above 0.01. For example,
            // 0.015 rounds to 0.02 and passes, while 0.014 rounds to 0.01 and fails. Zero and
            // negative values always fail.
            if (Math.Round(complexity, 2) > 0.01)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses to double.
        /// </summary>
        /// <param name="srcValue">The SRC value.</param>
        /// <param name="destValue">The dest value.</param>
        /// <returns>true if successfull, otherwise false</returns>
        internal static bool ParseToDouble(object srcValue, out double destValue, bool useUSlocale)
        {
            // Null and any handled conversion error give false with destValue set to 0. Exceptions
            // of other types are not caught.
            if (srcValue != null)
            {
                try
                {
                    //convert string value to double
                    if (srcValue.GetType() == typeof(string))
                    {
                        CultureInfo culture = CultureInfo.CurrentCulture;
                        if (useUSlocale)
                        {
                            // With useUSlocale, strings are parsed with "." as the decimal point
                            // and "," as the group separator, whatever the user's locale. For
                            // example, "1,234.5" gives 1234.5. Without it, the current culture is
                            // used.
                            culture = new CultureInfo("en-US");
                            culture.NumberFormat.NumberDecimalSeparator = ".";
                            culture.NumberFormat.NumberGroupSeparator = ",";
                            culture.NumberFormat.CurrencyDecimalSeparator = ".";
                            culture.NumberFormat.CurrencyGroupSeparator = ",";
                        }
                        destValue = double.Parse(srcValue.ToString(), culture);
                    }
                    //convert int,long,float to double
                    else
                    {
                        destValue = Convert.ToDouble(srcValue);
                    }
                    return true;
                }
                catch (FormatException ex)
                {
                    Console.WriteLine(ex.Message);
                }
                catch (OverflowException ex)
                {
                    Console.WriteLine(ex.Message);
                }
                catch (InvalidCastException ex)
                {
                    Console.WriteLine(ex.Message);
                }
                catch (ArgumentException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            destValue = 0;
            return false;
        }

        /// <summary>
        /// Parses to type code.
        /// </summary>
        /// <param name="destValue">The dest value.</param>
        /// <param name="typeCode">The type code.</param>
        /// <param name="srcValue">The SRC value.</param>
        /// <returns>true if successfull, otherwise false</returns>
        internal static bool ParseToTypeCode(object srcValue, TypeCode typeCode, out object destValue)
        {
            // On failure destValue is given back the original value, not a default. A null source
            // is returned as null with false. An OverflowException from ChangeType also gives false.
            if (srcValue != null)
            {
                try
                {
                    destValue = Convert.ChangeType(srcValue, typeCode);
                    return true;
                }
                catch (FormatException ex)
                {
                    Console.WriteLine(ex.Message);
                }
                catch (OverflowException ex)
                {
                    Console.WriteLine(ex.Message);
                }
                catch (InvalidCastException ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            destValue = srcValue;
            return false;
        }
        #endregion
    }
}
