namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter
{
    using System;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;

    /// <summary>
    /// Data view of contain all words,contain any of this words,not contain all words.
    /// </summary>
    public abstract class DataViewContainWordStrategy
    {
        /// <summary>
        /// Gets search type.
        /// </summary>
        public abstract int SearchType
        {
            get;
        }

        /// <summary>
        /// Init custom filer dlg.
        /// </summary>
        /// <param name="dlg">The initialized custom filter dlg.</param>
        /// <param name="value">custom filer dlg search string.</param>
        public abstract void InitCustomFilerDlg(CustomFilterDlg dlg, string value);

        /// <summary>
        /// Determines whether the takeoff entity name matches the words in the identify string.
        /// </summary>
        /// <param name="entityName">The name of a takeoff takeoff entity.</param>
        /// <param name="identifyString">Words delimited by space as target identify string.</param>
        /// <returns>Indicate whether this takeoff entity can be shown in takeoff entity list.</returns>
        protected abstract bool InFilter(string entityName, string identifyString);

        /// <summary>
        /// Order matters: a whole string wrapped in double quotes asks for an exact, case-sensitive
        /// name match, and only unquoted input is escaped and handed to the word strategy.
        /// </summary>
        public bool FilterEntity(ITakeoffEntity entity, string identifyString)
        {
            if (!FilterRegularMistakes(entity, identifyString))
            {
                return false;
            }

            if (IdentifyStringInQuotes(identifyString))
            {
                return EntityNameEqualsToIdentifyStringInQuotes(entity.Name, identifyString);
            }
            else
            {
                ReplaceKeyWords(ref identifyString);
                return InFilter(entity.Name, identifyString);
            }
        }

        /// <summary>
        /// Each regex metacharacter gets a backslash so the user's words match literally. The
        /// backslash goes first; done later, it would double the escapes added before it.
        /// </summary>
        private void ReplaceKeyWords(ref string pattern)
        {
            if (string.IsNullOrEmpty(pattern))
            {
                return;
            }

            ReplaceKeyWord(ref pattern, @"\");
            ReplaceKeyWord(ref pattern, @".");
            ReplaceKeyWord(ref pattern, @"$");
            ReplaceKeyWord(ref pattern, @"^");
            ReplaceKeyWord(ref pattern, @"{");
            ReplaceKeyWord(ref pattern, @"[");
            ReplaceKeyWord(ref pattern, @"(");
            ReplaceKeyWord(ref pattern, @"|");
            ReplaceKeyWord(ref pattern, @")");
            ReplaceKeyWord(ref pattern, @"*");
            ReplaceKeyWord(ref pattern, @"+");
            ReplaceKeyWord(ref pattern, @"?");
            ReplaceKeyWord(ref pattern, @"#");
        }

        private void ReplaceKeyWord(ref string pattern, string keyword)
        {
            pattern = pattern.Replace(keyword, @"\" + keyword);
        }

        private bool FilterRegularMistakes(ITakeoffEntity entity, string identifyString)
        {
            bool result = false;
            // Null entities and empty search strings fail, and only takeoff objects and items can
            // pass, so groups are never matched by word search.
            if (entity == null || string.IsNullOrEmpty(identifyString))
            {
                return result;
            }

            if (entity is ITakeoffObject || entity is ITakeoffItem)
            {
                result = true;
            }

            return result;
        }

        private bool IdentifyStringInQuotes(string identifyString)
        {
            bool result = false;
            // A lone quote character is not treated as a quoted string.
            if (string.IsNullOrEmpty(identifyString) || identifyString.Length < 2)
            {
                return result;
            }

            const char quote = '"';
            int endIndex = identifyString.Length - 1;
            if (identifyString[0] == quote && identifyString[endIndex] == quote)
            {
                result = true;
            }

            return result;
        }

        private bool EntityNameEqualsToIdentifyStringInQuotes(string entityName, string identifyStringInQuotes)
        {
            bool result = false;
            if (string.IsNullOrEmpty(entityName) || string.IsNullOrEmpty(identifyStringInQuotes))
            {
                return result;
            }

            // Strips the first and last characters, so "\"Wall\"" matches only the name "Wall"; an
            // input of two quotes leaves an empty target that no non-empty name equals.
            string identifyStringDequoted = identifyStringInQuotes.Substring(1, identifyStringInQuotes.Length - 2);
            if (entityName == identifyStringDequoted)
            {
                result = true;
            }

            return result;
        }
    }
}
