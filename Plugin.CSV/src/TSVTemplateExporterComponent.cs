/*
 * Supplies a tab separator and the TSV name, extension and description resources to the shared
 * separated-variable template exporter base.
 */
using Autodesk.Takeoff.Plugin.CSV.Properties;

namespace Autodesk.Takeoff.Plugin.CSV
{
    public class TSVTemplateExporterComponent : SeparatedVariableTemplateExporterComponent
    {
        public override string Name
        {
            get { return Resources.STR_TSVTEMPLATEEXPORTERNAME; }
        }

        public override string FileExtension
        {
            get { return Resources.STR_TSVEXPORTEREXTENSION; }
        }

        public override string FileDescription
        {
            get { return Resources.STR_TSVEXPORTERDESC; }
        }

        public override string Separator
        {
            get { return "\t"; }
        }
    }
}
