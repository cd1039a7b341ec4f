/*
 * Holds the state shared by property objects tied to a content browser tree node: the owning node,
 * and a map from property names to display names. Subclasses fill the map through
 * AddPropertyToDictionary, and callers read it through GetDisplayName. The constructor stores the
 * node and starts with an empty map, so any lookup made before names are registered returns an
 * empty string.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Documents.Basics;
using Autodesk.Takeoff.Common.Interfaces.Projects.Drawings.InfoData;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
    class BaseProperty
    {
        private ContentBrowserTreeListNode mOwnerNode;
        private Dictionary<string, string> mPropertyNames;

        public BaseProperty(ContentBrowserTreeListNode node)
        {
            mPropertyNames = new Dictionary<string, string>();
            InitializeProperties(node);
        }

        /// <summary>
        /// Returns the registered display name, or String.Empty for a name that was never added. A
        /// null propertyName makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public string GetDisplayName(string propertyName)
        {
            if (PropertyNames.ContainsKey(propertyName))
            {
                return PropertyNames[propertyName];
            }
            return String.Empty;
        }

        #region Helper Methods
        public virtual void ResetValues()
        {
        }

        protected ContentBrowserTreeListNode OwnerNode
        {
            get { return mOwnerNode; }
        }
        protected Dictionary<string, string> PropertyNames
        {
            get { return mPropertyNames; }
        }

        #endregion

        private void InitializeProperties(ContentBrowserTreeListNode node)
        {
            mOwnerNode = node;
        }

        protected static string TranslateDateToLocal(string dateString)
        {
            return DateTimeUtility.TranslateDateToLocal(dateString);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the same propertyName is registered twice,
        /// so each name can be added only once per instance.
        /// </summary>
        protected void AddPropertyToDictionary(string propertyName, string displayName)
        {
            PropertyNames.Add(propertyName, displayName);
        }
    }
}
