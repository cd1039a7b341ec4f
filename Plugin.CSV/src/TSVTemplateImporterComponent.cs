using Autodesk.Takeoff.Plugin.CSV.Properties;

namespace Autodesk.Takeoff.Plugin.CSV
{
    public class TSVTemplateImporterComponent : SeparatedVariableTemplateImporterComponent
    {
        #region Override Properties

        /// <summary>
        /// Gets name of the importer.
        /// </summary>
        /// <value></value>
        public override string Name
        {
            get { return Resources.STR_TSVTEMPLATEIMPORTERNAME; }
        }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        /// <value>The file extension.</value>
        public override string FileExtension
        {
            get { return Resources.STR_TSVEXPORTEREXTENSION; }
        }

        /// <summary>
        /// Gets the file description.
        /// </summary>
        /// <value>The file description.</value>
        public override string FileDescription
        {
            get { return Resources.STR_TSVEXPORTERDESC; }
        }

        public override string Separator
        {
            get { return "\t"; }
        }
        #endregion
    }
}
