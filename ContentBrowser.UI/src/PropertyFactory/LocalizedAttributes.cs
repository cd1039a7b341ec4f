using System.ComponentModel;
using Autodesk.Takeoff.ContentBrowser.Properties;

namespace Autodesk.Takeoff.ContentBrowser.UI.PropertyFactory
{
    /// <summary>The names of the categories and properties shown for a document, as keys of the resources.</summary>
    internal static class Constants
    {
        public const string INFORMATION_CATEGORY = "Information";
        public const string BEHAVIOUR_CATEGORY = "Behaviour";
        public const string TYPE_PROPERTY = "STR_TYPE";
        public const string LOCATION_PROPERTY = "STR_LOCATION";
        public const string CONTAINS_PROPERTY = "STR_CONTAINS";
        public const string CREATED_PROPERTY = "STR_CREATED";
        public const string MODIFIED_PROPERTY = "STR_MODIFIED";
        public const string DESCRIPTION_PROPERTY = "STR_DESCRIPTION";
    }

    /// <summary>A category whose name is the resource text of its key, or the key itself when there is none.</summary>
    internal class LocalizedCategoryAttribute : CategoryAttribute
    {
        /// <summary>Creates the category of the key.</summary>
        public LocalizedCategoryAttribute(string key) : base(key)
        {
        }

        /// <summary>The resource text of the key, or the key.</summary>
        protected override string GetLocalizedString(string value)
        {
            return Resources.ResourceManager.GetString(value, Resources.Culture) ?? value;
        }
    }

    /// <summary>A display name that is the resource text of its key, or the key itself when there is none.</summary>
    internal class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        /// <summary>Creates the display name of the key.</summary>
        public LocalizedDisplayNameAttribute(string key) : base(key)
        {
        }

        /// <summary>The resource text of the key, or the key.</summary>
        public override string DisplayName
        {
            get { return Resources.ResourceManager.GetString(DisplayNameValue, Resources.Culture) ?? DisplayNameValue; }
        }
    }
}
