using System;
using System.Windows.Forms;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Plugin;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Base abstract class of exporter plugins.
    /// </summary>
    public abstract class TakeoffPluginExporter : ITakeoffPluginExporter
    {

        /// <summary>
        /// The Name property serves to display component name in plugin managers among different plugins. 
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// The FileExtension property gets a list of extensions of files written with plugin exporter.
        /// </summary>
        public abstract string FileExtension { get; }

        /// <summary>
        /// The FileDescription property gets a description of files written with plugin exporter.
        /// </summary>
        public abstract string FileDescription { get; }

        /// <summary>
        /// Prepare the exporter to start export process.
        /// </summary>
        /// <param name="fileName">File to export to.</param>
        /// <param name="options">Options to initialize exporter with.</param>
        public abstract void Prepare(string fileName, object options);

        /// <summary>
        /// Close exporter. Performed after the export process.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Exporter type.
        /// </summary>
        public virtual TakeoffPluginComponentType PluginType { get { return TakeoffPluginComponentType.FileExporter; } }

        /// <summary>
        /// Get options of this exporter instance.
        /// </summary>
        /// <returns>Options of the exporter, <c>null</c> if options are not supported.</returns>
        public virtual object GetOptions()
        {
            // Null means this exporter has no options. Override together with SetOptions to
            // support them.
            return null;
        }

        /// <summary>
        /// Set options to the exporter.
        /// </summary>
        /// <param name="opt">Options to set the exporter with. Options can be <c>null</c>.</param>
        public virtual void SetOptions(object opt)
        {

        }

        /// <summary>
        /// Opens a node (group or item) in the exported hierarchy.
        /// </summary>
        /// <param name="name">Name of node to open.</param>
        /// <param name="type">Type of node.</param>
        public abstract void BeginNode(string name, TakeoffExporterNodeType type);

        /// <summary>
        /// This method is called after all data is sent to the node.
        /// That opens the possibility for exporters to store the
        /// data in the structures and then write them down,
        /// resolve name collisions etc (basically, in case they
        /// are not able to handle the sending to node-by-node basis).
        /// </summary>
        public abstract void DataSendComplete();

        /// <summary>
        /// Closes the node started with BeginNode.
        /// </summary>
        public abstract void EndNode();

        /// <summary>
        /// Sends data to the underlying item or group node.
        /// </summary>
        /// <param name="id">Id of field which is to be set to an item.</param>
        /// <param name="data">Data to set to a field.</param>
        public abstract void SendData(TakeoffExporterNodeDataItem id, string data);

        /// <summary>
        /// Sends data to the underlying item or group node.
        /// </summary>
        /// <param name="id">Id of field which is to be set to an item.</param>
        /// <param name="data">Data to set to a field.</param>
        public abstract void SendData(TakeoffExporterNodeDataItem id, int data);

        /// <summary>
        /// Sends data to the underlying item or group node.
        /// </summary>
        /// <param name="id">Id of field which is to be set to an item.</param>
        /// <param name="data">Data to set to a field.</param>
        public abstract void SendData(TakeoffExporterNodeDataItem id, double data);

        /// <summary>
        /// Sends data to the underlying item or group node.
        /// </summary>
        /// <param name="id">Id of field which is to be set to an item.</param>
        /// <param name="data">Data to set to a field.</param>
        public abstract void SendData(TakeoffExporterNodeDataItem id, bool data);

        /// <summary>
        /// Sends data to the underlying item or group node.
        /// </summary>
        /// <param name="id">Id of field which is to be set to an item.</param>
        /// <param name="data">Data to set to a field.</param>
        public abstract void SendData(TakeoffExporterNodeDataItem id, object data);
        
        /// <summary>
        /// Indicates whether scope of export is needed in the exporter. 
        /// </summary>
        /// <remarks>
        /// By default only the scope "All" is accepted.
        /// </remarks>
        /// <param name="scope">Scope to check availability for.</param>
        /// <param name="name">Name of object to check name applicability, etc if it may be required (searching for specific items).</param>
        /// <param name="current">Indicates if current item is needed with the specific scope or only ancestors hierarchy is needed.</param>
        public virtual bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current)
        {
            // By default only the All scope is accepted, and name and current are ignored. An
            // exporter that supports narrower scopes must override this.
            if (TakeoffExporterScope.All == scope)
                return true;
            // Every scope other than All is refused here, whatever name or current say.
            return false;
        }

        /// <summary>
        /// Dispose the object, free resources.
        /// </summary>
        public abstract void Dispose();

    }
}
