/*
 * Supplies the comma-separated flavour of the separated-variable template exporter. Its display
 * name, file extension and file description come from resources, and its separator comes from the
 * current culture.
 */
using Autodesk.Takeoff.Plugin.CSV.Properties;

namespace Autodesk.Takeoff.Plugin.CSV
{
    public class CSVTemplateExporterComponent : SeparatedVariableTemplateExporterComponent
    {
        public override string Name
        {
            get
            {
                return Resources.STR_CSVTEMPLATEEXPORTERNAME;
            }
        }

        public override string FileExtension
        {
            get
            {
                return Resources.STR_CSVEXPORTEREXTENSION;
            }
        }

        public override string FileDescription
        {
            get
            {
                return Resources.STR_CSVEXPORTERDESC;
            }
        }

        public override string Separator
        {
            get
            {
                // The list separator depends on the culture of the running thread, so the same
                // export can use a comma on one machine and another character on another.
                return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
        }
    }
}
