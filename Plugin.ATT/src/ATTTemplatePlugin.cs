/*
 * Registers this plugin's two components with the takeoff host by mapping the template exporter
 * class and the template importer class each to its component kind.
 */
using System;
using System.Collections.Generic;

using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Plugin.ATT
{
    public class ATTTemplatePlugin : TakeoffPlugin
    {
        #region " Methods - Public "

        public override IDictionary<Type, TakeoffPluginComponentType> Components
        {
            get
            {
                // A new dictionary is built on every read, so a caller that changes it does not
                // affect later reads.
                Dictionary<Type, TakeoffPluginComponentType> components = new Dictionary<Type, TakeoffPluginComponentType>();
                components.Add(typeof(TemplateExporterComponentATT), TakeoffPluginComponentType.TemplateExporter);
                components.Add(typeof(TemplateImporterComponentATT), TakeoffPluginComponentType.TemplateImporter);
                return components;
            }
        }

        #endregion
    }
}
