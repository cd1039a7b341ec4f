using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.CSV.Properties;

namespace Autodesk.Takeoff.Plugin.CSV
{
    /// <summary>
    /// Imports templates from files separated by the current culture's list separator.
    /// It inherits from SeparatedVariableTemplateImporterComponent class.
    /// </summary>
    public class CSVTemplateImporterComponent : SeparatedVariableTemplateImporterComponent
    {
        #region Override Properties

        /// <summary>
        /// Gets name of the importer.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get { return Resources.STR_CSVTEMPLATEIMPORTERNAME; }
        }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        /// <value>The file extension.</value>
        public override string FileExtension
        {
            get { return Resources.STR_CSVEXPORTEREXTENSION; }
        }

        /// <summary>
        /// Gets the file description.
        /// </summary>
        /// <value>The file description.</value>
        public override string FileDescription
        {
            get { return Resources.STR_CSVEXPORTERDESC; }
        }

        public override string Separator
        {
            // The separator follows the user's regional list separator, for example ";" in locales
            // that use a comma as the decimal mark.
            get { return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator; }
        }
        #endregion
    }

}
