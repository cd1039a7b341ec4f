/*
 * Declares the plugin's components to the host: a CSV file exporter, plus CSV and TSV template
 * exporters and importers, each type mapped to its role. The getter builds a new dictionary on
 * every read, so changing one result does not affect later reads.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Plugin.CSV
{
    public class CSVExporterPlugin : TakeoffPlugin
    {
        public override IDictionary<Type, TakeoffPluginComponentType> Components
        {
            get
            {
                Dictionary<Type, TakeoffPluginComponentType> components = 
                    new Dictionary<Type, TakeoffPluginComponentType>();

                components.Add(typeof(CSVExporterComponent), TakeoffPluginComponentType.FileExporter);
                components.Add(typeof(CSVTemplateExporterComponent), TakeoffPluginComponentType.TemplateExporter);
                components.Add(typeof(CSVTemplateImporterComponent), TakeoffPluginComponentType.TemplateImporter);

                components.Add(typeof(TSVTemplateExporterComponent), TakeoffPluginComponentType.TemplateExporter);
                components.Add(typeof(TSVTemplateImporterComponent), TakeoffPluginComponentType.TemplateImporter);
                return components;
            }
        }
    }
}
