using System;
using System.Windows.Forms;
using System.IO;

using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Plugin.Properties;


namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Base abstract class of template importer plugins.
    /// </summary>
    public abstract class TakeoffPluginTemplateImporter : ITakeoffPluginImporter
    {
        /// <summary>
        /// The Name property serves to display component name in plugin managers among different plugins. 
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// The FileExtension property gets a list of extensions of files readed with plugin importer.
        /// </summary>
        public abstract string FileExtension { get; }

        /// <summary>
        /// The FileDescription property gets a description of files readed with plugin importer.
        /// </summary>
        public abstract string FileDescription { get; }

        /// <summary>
        /// Validate file to check if it can be read with this importer.
        /// </summary>
        /// <param name="fileName">File to verify.</param>
        /// <returns>True if file could be handled, false otherwise.</returns>
        public abstract bool Validate(string fileName);

        /// <summary>
        /// Prepare the importer to start import process.
        /// </summary>
        /// <param name="fileName">File to import.</param>
        /// <param name="options">Options to initialize importer with.</param>
        public abstract void Prepare(string fileName, object options);

        /// <summary>
        /// Perform the actual file import.
        /// Usually after the execution of this method the file data is transformed into the TakeoffTemplateImportRoot instance passed as 
        /// parameter.
        /// </summary>
        /// <param name="fileName">File to import.</param>
        /// <param name="root">Container object.</param>
        public abstract void Import(string fileName, TakeoffTemplateImportRoot root);

        /// <summary>
        /// Close importer. Performed after the import process.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Importer type.
        /// </summary>
        public TakeoffPluginComponentType PluginType { get { return TakeoffPluginComponentType.TemplateImporter; } }

        /// <summary>
        /// Get options of this importer instance.
        /// </summary>
        /// <returns>Options of the importer, <c>null</c> if options are not supported.</returns>
        public virtual object GetOptions()
        {
            // Null tells the caller that this importer has no options. Override together with
            // SetOptions to support them.
            return null;
        }

        /// <summary>
        /// Set options to the importer.
        /// </summary>
        /// <param name="opt">Options to set the importer with. Options can be <c>null</c>.</param>
        public virtual void SetOptions(object opt)
        {

        }

        /// <summary>
        /// Path to the file being imported (to be able to get files with relative paths).
        /// </summary>
        public virtual string FileName { get { return String.Empty; } }

        /// <summary>
        /// Construct custom error message.
        /// The default is ErrorMessage(Exception e) but the particular implementation can do better.
        /// Usually the importer catches the underlying COM/or other handling specific exception, so precise information may be lost in
        /// the exception message being raised.
        /// The error message should contain information specific for the particular plugin dealing with undelying file format or any
        /// other source of data.
        /// </summary>
        /// <param name="e">Custom exception message to add.</param>
        /// <returns>The string with message describing the exception format.</returns>
        public virtual string ErrorMessage(Exception e)
        {
            // A null exception or an empty message gives the default text alone. Otherwise the
            // default text and the exception's Message are combined through the format resource.
            // For a TakeoffImportException that Message is its typed text.
            if (null != e && e.Message.Length > 0)
                return String.Format(Autodesk.Takeoff.Plugin.Properties.Resources.STR_IMPORTERROR_FORMAT, Autodesk.Takeoff.Plugin.Properties.Resources.STR_IMPORTERROR_DFLT,
                                                                                                           e.Message);
                // This fallback is used when there is no exception or its message is empty.
                return Autodesk.Takeoff.Plugin.Properties.Resources.STR_IMPORTERROR_DFLT;
        }

        /// <summary>
        /// Dispose the object, free resources.
        /// </summary>
        public abstract void Dispose();
    }
}
