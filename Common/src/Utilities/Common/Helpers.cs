using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Utilities.Common
{
    /// <summary>
    /// Compares strings the way people order them: runs of digits by their number ("Item 2" before "Item 10").
    /// </summary>
    public static class NaturalOrderStringComparer
    {
        /// <summary>Below zero if the first string comes first, zero if they are alike, above zero otherwise.</summary>
        public static int CompareStrings(string first, string second)
        {
            first = first ?? string.Empty;
            second = second ?? string.Empty;
            int i = 0;
            int j = 0;
            while (i < first.Length && j < second.Length)
            {
                if (char.IsDigit(first[i]) && char.IsDigit(second[j]))
                {
                    int startI = i;
                    int startJ = j;
                    while (i < first.Length && char.IsDigit(first[i])) i++;
                    while (j < second.Length && char.IsDigit(second[j])) j++;
                    string numberI = first.Substring(startI, i - startI).TrimStart('0');
                    string numberJ = second.Substring(startJ, j - startJ).TrimStart('0');
                    int result = numberI.Length != numberJ.Length
                        ? numberI.Length.CompareTo(numberJ.Length)
                        : string.CompareOrdinal(numberI, numberJ);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    int result = string.Compare(first[i].ToString(), second[j].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    if (result != 0)
                    {
                        return result;
                    }
                    i++;
                    j++;
                }
            }
            return (first.Length - i).CompareTo(second.Length - j);
        }
    }

    /// <summary>A list of distinct items in the order they were added, with a fast Contains.</summary>
    public class FastList<T> : IEnumerable<T>
    {
        private readonly List<T> mItems = new List<T>();
        private readonly HashSet<T> mSet = new HashSet<T>();

        /// <summary>The number of items.</summary>
        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>Adds the item unless it is there already.</summary>
        public void Add(T item)
        {
            if (mSet.Add(item))
            {
                mItems.Add(item);
            }
        }

        /// <summary>Whether the item is there.</summary>
        public bool Contains(T item)
        {
            return mSet.Contains(item);
        }

        /// <summary>The items as a new list.</summary>
        public IList<T> ToIList()
        {
            return new List<T>(mItems);
        }

        /// <summary>Enumerates the items in order.</summary>
        public IEnumerator<T> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }

    /// <summary>The names of the measured values, as shown and as written in formulas.</summary>
    public static class TakeoffValueConverter
    {
        /// <summary>The name of the value type; empty for None.</summary>
        public static string ValueTypeToString(TakeoffValueType type)
        {
            return type == TakeoffValueType.None ? string.Empty : type.ToString();
        }

        /// <summary>The value type written as the name; None if no type has it.</summary>
        public static TakeoffValueType StringToValueType(string name)
        {
            TakeoffValueType type;
            return Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(TakeoffValueType), type) ? type : TakeoffValueType.None;
        }
    }

    /// <summary>The kind of entity whose name is checked.</summary>
    public enum NameType
    {
        /// <summary>Any other entity.</summary>
        None,
        /// <summary>A group.</summary>
        Group,
        /// <summary>An item.</summary>
        Item,
        /// <summary>An object.</summary>
        Object,
        /// <summary>An entity of no known kind.</summary>
        Undefined
    }

    /// <summary>Checks the names that users give to entities.</summary>
    public static class EntityNameValidator
    {
        /// <summary>
        /// Whether the name may be given: not blank, without control characters, and (for groups and items)
        /// not the name of a sibling.
        /// </summary>
        public static bool CheckName(string name, IList<string> siblingNames, NameType type)
        {
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                return false;
            }
            foreach (char c in name)
            {
                if (char.IsControl(c))
                {
                    return false;
                }
            }
            if (type == NameType.Group || type == NameType.Item)
            {
                foreach (string sibling in siblingNames)
                {
                    if (string.Equals(sibling, name.Trim(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>Measures strings as they are drawn.</summary>
    public class StringHelper
    {
        private static readonly StringHelper mInstance = new StringHelper();

        /// <summary>The helper.</summary>
        public static StringHelper Instance
        {
            get { return mInstance; }
        }

        /// <summary>The width in pixels of the widest of the strings in the font; 0 for none.</summary>
        public int GetMaxWidthOfStrings(System.Drawing.Font font, IList<string> strings)
        {
            int width = 0;
            foreach (string text in strings)
            {
                width = Math.Max(width, System.Windows.Forms.TextRenderer.MeasureText(text ?? string.Empty, font).Width);
            }
            return width;
        }

        /// <summary>The width in pixels of the widest of the strings in the font; 0 for none.</summary>
        public int GetMaxWidthOfStrings(System.Drawing.Font font, params string[] strings)
        {
            return GetMaxWidthOfStrings(font, (IList<string>)strings);
        }
    }
}
