using System;
using System.Text.RegularExpressions;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// identify Strategy for identifying if the whole identifyString, spaces included, is in entityName
    /// </summary>
    public class DataViewContainExactPhraseStrategy : DataViewContainWordStrategy
    {
        /// <summary>
        /// identify method
        /// </summary>
        /// <param name="entityName">entity to identify</param>
        /// <param name="identifyString">phrase to identify, escaped</param>
        /// <returns>true if passed</returns>
        protected override bool InFilter(string entityName, string identifyString)
        {
            // The phrase is matched as one piece, ignoring case; its spaces count, so no
            // IgnorePatternWhitespace here.
            try
            {
                return Regex.IsMatch(entityName, identifyString, RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// init custom filter dialog with the phrase
        /// </summary>
        /// <param name="dlg">dlg to init</param>
        /// <param name="value">phrase to set</param>
        public override void InitCustomFilerDlg(CustomFilterDlg dlg, string value)
        {
            if (dlg == null || string.IsNullOrEmpty(value))
            {
                return;
            }
            dlg.SetValueForExactPhrase(value);
        }

        /// <summary>
        /// search type
        /// </summary>
        public override int SearchType
        {
            get { return 1; }
        }
    }
}
