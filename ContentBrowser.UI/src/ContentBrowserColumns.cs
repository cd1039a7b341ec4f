/*
 * Holds the fixed column names used as field keys for content browser tree list nodes. Each
 * property returns a constant string, so every caller gets the same key text. ToolTipVisitor reads
 * the node values stored under the title and description keys to build its tooltip.
 */
using System;

namespace Autodesk.Takeoff.ContentBrowser.UI
{
    /// <summary>
    /// Each key must match the field name the node data is stored under, or indexing a node by it
    /// will not find that column's value.
    /// </summary>
    class ContentBrowserColumns
    {
        public static String TitleFieldName
        {
            get { return "Name"; }
        }

        public static String SizeFieldName
        {
            get { return "Size"; }
        }

        public static String DescriptionFieldName
        {
            get { return "Description"; }
        }

        public static String DateModifiedFieldName
        {
            get { return "DateModified"; }
        }

        public static String ScaleFieldName
        {
            get { return "Scale"; }
        }

        public static String TakeoffFieldName
        {
            get { return "Takeoff"; }
        }

        public static String AuthorFieldName
        {
            get { return "Author"; }
        }

        public static String UnitsFieldName
        {
            get { return "Units"; }
        }

        public static String LegendFieldName
        {
            get { return "Legend"; }
        }

        public static String AdditionFieldName
        {
            get { return "Addition"; }
        }

        public static String DeletionFieldName
        {
            get { return "Deletion"; }
        }
    }
}
