using System;
using System.Text.RegularExpressions;
using Autodesk.Takeoff.UI.Hotkey;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    /// <summary>
    /// identify Strategy for identifying if all words in identifyString are included in entityName
    /// </summary>
    public class DataViewContainAllWordsStrategy : DataViewContainWordStrategy
    {
        /// <summary>
        /// identify method
        /// </summary>
        /// <param name="entityName">entity to identify</param>
        /// <param name="identifyString">word to identify</param>
        /// <returns>true if passed</returns>
        protected override bool InFilter(string entityName, string identifyString)
        {
            // Words are separated only by spaces; repeated spaces produce no empty words.
            string[] allWords = identifyString.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            string pattern = string.Empty;
            bool includes = true;
            for (int i = 0; i < allWords.Length; ++i)
            {
                // Each word is inserted as regex syntax unescaped; "(\b|\B)" matches at any
                // position, so this amounts to a case-insensitive substring test.
                pattern = @"((\b|\B)" + allWords[i] + @"(\b|\B))";
                try
                {
                    includes &= Regex.IsMatch(entityName, pattern,
                    RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
                }
                catch (ArgumentException)
                {
                    // A word that is not a valid pattern, such as "(", makes the whole check fail
                    // instead of throwing.
                    includes = false;
                }
                // Stops at the first missing word since the result can no longer become true.
                if (includes == false)
                {
                    break;
                }
            }
            // An empty or all-space search string yields no words and therefore matches every
            // name.
            return includes;
        }

        /// <summary>
        /// init custom filter dialog with all words in the identifyString
        /// </summary>
        /// <param name="dlg">dlg to init</param>
        /// <param name="value">words to set</param>
        public override void InitCustomFilerDlg(CustomFilterDlg dlg, string value)
        {
            if (dlg == null || string.IsNullOrEmpty(value))
            {
                return;
            }
            dlg.SetValueForAllOfWords(value);
        }

        /// <summary>
        /// search type
        /// </summary>
        public override int SearchType
        {
            // Identifies the all-words search kind; other strategies return their own values.
            get { return 0; }
        }

    }
}
