/*
 * Matches an entity name against a search string when at least one of its space-separated words
 * occurs in the name, ignoring case. For example, "wall door" matches "Interior Door" through
 * "door". Base FilterEntity escapes regex special characters before calling InFilter, unless the
 * string is quoted.
 */
using System;
using System.Text.RegularExpressions;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    public class DataViewContainAtLeastOneWordStrategy : DataViewContainWordStrategy
    {
        #region Override abstract methods

        protected override bool InFilter(string entityName, string identifyString)
        {
            string[] words = identifyString.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                // The (\b|\B) groups accept any position, so each word matches anywhere in the
                // name, including inside a longer word.
                words[i] = @"((\b|\B)" + words[i] + @"(\b|\B))";

                bool result = false;
                try
                {
                    // A pattern that throws ArgumentException is treated as no match for that
                    // word, and the next word is tried.
                    result = Regex.IsMatch(entityName, words[i], RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace | RegexOptions.Compiled);
                }
                catch (ArgumentException)
                {
                }

                if (result)
                {
                    return result;
                }
            }

            return false;
        }

        public override void InitCustomFilerDlg(CustomFilterDlg dlg, string value)
        {
            if (dlg == null || string.IsNullOrEmpty(value))
            {
                return;
            }

            // Ignores a null dialog or an empty value and leaves the dialog as it was.
            dlg.SetValueForAtLeastOneOfWords(value);
        }

        #endregion Override abstract methods

        #region Override public properties

        public override int SearchType
        {
            get
            {
                return 2;
            }
        }

        #endregion
    }
}
