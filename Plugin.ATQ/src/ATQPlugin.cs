/*
 * Registers the plug-in's one exporter with the takeoff host. Each read of Components builds a new
 * dictionary that maps ATQExporterComponent to TemplateExporter, matching the PluginType that
 * component reports for itself.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Plugin.ATQ
{
    public class ATQPlugin : TakeoffPlugin
    {
        #region TakeoffPlugin Overrides
        /// <summary>
        /// Returns a dictionary containing the available plugin components in the dll.
        /// </summary>
        public override System.Collections.Generic.IDictionary<Type, TakeoffPluginComponentType> Components
        {
            get
            {
                Dictionary<Type, TakeoffPluginComponentType> list = new Dictionary<Type, TakeoffPluginComponentType>();

                list.Add(typeof(ATQExporterComponent), TakeoffPluginComponentType.TemplateExporter);

                return list;
            }
        }
        #endregion TakeoffPlugin Overrides
    }
}
