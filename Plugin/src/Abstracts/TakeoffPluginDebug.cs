using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Utilities.Common;

namespace Autodesk.Takeoff.Plugin.Abstracts
{
    /// <summary>
    /// Base abstract class for a debug tools plugins.
    /// </summary>
    public abstract class TakeoffPluginDebug : ITakeoffPluginComponent
    {
        /// <summary>
        /// The Name property serves to display component name in plugin managers among different plugins. 
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Start debugging tools.
        /// </summary>
        public abstract void Start(ITakeoffInstance takeoffInstance);

        /// <summary>
        /// Debug tools plugin type.
        /// </summary>
        public TakeoffPluginComponentType PluginType { get { return TakeoffPluginComponentType.Debug; } }

        /// <summary>
        /// Get options of this plugin instance.
        /// </summary>
        /// <returns>Options of the plugin, <c>null</c> if options are not supported.</returns>
        public virtual object GetOptions()
        {
            // Null means the debug plugin has no options. Override together with SetOptions to
            // support them.
            return null;
        }

        /// <summary>
        /// Set options to the plugin.
        /// </summary>
        /// <param name="opt">Options to set the plugin with. Options can be <c>null</c>.</param>
        public virtual void SetOptions(object opt)
        {

        }

        /// <summary>
        /// Dispose the object, frees resources.
        /// </summary>
        public virtual void Dispose()
        {

        }
    }
}
