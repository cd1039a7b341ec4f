using System;
using System.Collections.Generic;
using System.Xml;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Specifies the type of plugin component.  This is particularly important when attempting to load 
    /// a set of plugin components.  All components that implement the same component type are loaded for
    /// that type and all exporters may also be available for use as a template exporter.
    /// </summary>
    /// 
    public enum TakeoffPluginComponentType
    {
        /// <summary>
        /// Signifies that this is an empty component type and is not a valid plugin type.  This plugin
        /// type will not be implemented and is not a valid selection to be returned from the Components
        /// member in TakeoffPlugin.
        /// </summary>
        None = 0,
        /// <summary>
        /// TakeoffPluginComponentType.FileExporter signifies that the component is a FileExporter any
        /// architecture.  A FileExporter is a plugin that is used to move data from the host application
        /// and output it to a file in a certain format.  Examples might be *.csv, *.dwf, *.htm or *.xml
        /// files.
        /// </summary>
        FileExporter = 1,
        /// <summary>
        /// TakeoffPluginComponentType.TemplateExporter signifies that the component is a TemplateExporter.
        /// A TemplateExporter is a plugin that is used to either move data from the host application
        /// and output it to a file in the Takeoff Synchronization Format (*.tfst) or to move data from
        /// the host into an already existing file that is in the Takeoff Synchronization Format (*.tfst).
        /// There is no graphical user interface or indication to the user for a TemplateExporter, they
        /// are called directly by the Takeoff application when the user attempts to export a template.
        /// This plugin must be coded specifically to know about the host application and the host data
        /// model incorporate concepts there into its implementation.
        /// </summary>
        TemplateExporter = 2,
        /// <summary>
        /// TakeoffPluginComponentType.TemplateImporter signifies that the component is a TemplateImporter.
        /// A TemplateImporter is a plugin that is used to read a file in the Takeoff Synchronization Format 
        /// (*.tfst) into the host applciation.  There is no graphical user interface or indication to the user
        /// for a TemplateImporter, they are called directly by the Takeoff application when the user attempts
        /// to import a template.  This plugin does not need to incorporate any host specific functionality
        /// because Takeoff handles all of the high level import logic.  It is simply necessary to provide 
        /// Takeoff with a populated TakeoffTemplateImportRoot object to insert the data into the host 
        /// application model.
        /// </summary>
        TemplateImporter = 3,
        /// <summary>
        /// This enum value is for use with debugging Takeoff plugins.  It should not be implemnted in the 
        /// returned Components from TakeoffPlugin.  It is not necessary to specify this in the GetPluginComponents()
        /// call either, since the host uses a seperate method to load the preference settings for debugging.
        /// </summary>
        Debug = 4,
        /// <summary>
        /// Obsolete.
        /// This plugin is not to be implemented in future versions of the SDK, although the host application
        /// may be aware of it for backwards compatibility with legacy components only.
        /// TakeoffPluginComponentType.ATQTemplateExporter signifies that the component is a ATQTemplateExporter.
        /// A ATQTemplateExporter is a plugin that is used to either move data from the host application
        /// and output it to a file in the Takeoff ATQ Format (*.atq) or to move data from
        /// the host into an already existing file that is in the Takeoff ATQ Format (*.atq).
        /// There is no graphical user interface or indication to the user for a ATQTemplateExporter, they
        /// are called directly by the Takeoff application when the user attempts to export a template.
        /// This plugin must be coded specifically to know about the host application and the host data
        /// model incorporate concepts there into its implementation.  This type of plugin is no longer
        /// officially supported, but the host application supports this plugin so that legacy plugins
        /// can continue to be loaded.  Plugin implementes should not use this plugin type going forward
        /// because it is not supported.
        /// </summary>
        ATQTemplateExporter = 5,
        /// <summary>
        /// Obsolete.
        /// This plugin is not to be implemented in future versions of the SDK, although the host application
        /// may be aware of it for backwards compatibility with legacy components only.
        /// TakeoffPluginComponentType.TimberLineExporter signifies that the component is a TimberlineExporter.
        /// A TimberlineExporter is a plugin that is used to either move data from the host application
        /// and output it to a file compatible with the Timberline software suite.
        /// There is no graphical user interface or indication to the user for a TimberlineExporter, they
        /// are called directly by the Takeoff application when the user attempts to export a template.
        /// This plugin must be coded specifically to know about the host application and the host data
        /// model incorporate concepts there into its implementation.  This type of plugin is no longer
        /// officially supported, but the host application supports this plugin so that legacy plugins
        /// can continue to be loaded.  Plugin implementes should not use this plugin type going forward
        /// because it is not supported.
        /// </summary>
        TimberlineExporter = 6, //Obsolete.
    }

    /// <summary>
    /// Identifies the scope of the data the host is about to send to an exporter.
    /// </summary>
    public enum TakeoffExporterScope
    {
        None = 0,
        All = 1,
        SummarySheet = 2,
        DetailSheet = 3,
        ItemOrField = 4,
    }

    /// <summary>
    /// Identifies the kind of context opened by a call to BeginNode.
    /// </summary>
    public enum TakeoffExporterNodeType
    {
        Unknown = -1,
        None = 0,
        Root = 1,
        Group = 2,
        Item = 3,
        Object = 4,
        ItemCount = 5,
        ItemLinear = 6,
        ItemArea = 7,
        ItemVolume = 8,
        ItemUndefined = 9,
        AssemblyComponentCount = 10,
        AssemblyComponentLinear = 11,
        AssemblyComponentArea = 12,
        ObjectCount = 13,
        ObjectLinear = 14,
        ObjectArea = 15,
        ObjectVolume = 16,
        ObjectUndefined = 17,
        ObjectAssembly = 18,
        AssemblyComponentVolume = 19,
        UserDefinedField = 20,
        DWFCategory = 21,
        DWFProperty = 22,
        Sheet = 23,
        Components = 24,
        Marker = 25,
        Section = 26,
        RootSection = 27,
        Structure = 28,
        Section2 = 29,
        Project = 30,
        Subproject = 31,
        SumSubproject = 32,
        View = 33,
    }

    /// <summary>
    /// Identifies the piece of data passed to an exporter through SendData.
    /// </summary>
    public enum TakeoffExporterNodeDataItem
    {
        None = 0,
        Path = 1,
        Currency = 2,
        Name = 3,
        Remarks = 4,
        Id = 5,
        UserFieldName = 6,
        UserFieldValue = 7,
        CatalogParameterName = 8,
        CatalogParameterValue = 9,
        GroupTotalValue = 10,
        GroupTimeTotalValue = 11,
        GroupMaterialTotalValue = 12,
        GroupLaborTotalValue = 13,
        GroupSubcontractorTotalValue = 14,
        GroupEquipmentTotalValue = 15,
        AssemblyItem = 16,
        ItemTimeQuantityIndex = 17,
        ItemTimeCost = 18,
        ItemMaterialQuantityIndex = 19,
        ItemUnitCost = 20,
        ItemLaborQuantityIndex = 21,
        ItemLaborCost = 22,
        ItemSubcontractorQuantityIndex = 23,
        ItemSubcontractorCost = 24,
        ItemEquipmentQuantityIndex = 25,
        ItemEquipmentCost = 26,
        ItemTimeTotalCost = 27,
        ItemLaborTotalCost = 28,
        ItemMaterialTotalCost = 29,
        ItemSubcontractorTotalCost = 30,
        ItemEquipmentTotalCost = 31,
        ItemTotalCost = 32,
        ItemColor = 33,
        ItemQuantity1 = 34,
        ItemQuantity1UOM = 35,
        ItemQuantity1IsOverridden = 36,
        ItemQuantity2 = 37,
        ItemQuantity2UOM = 38,
        ItemQuantity2IsOverridden = 39,
        ItemTimeUOM = 40,
        Description = 41,
        ItemIsAutoTakeoff = 42,
        ItemBaseQuantityIndex = 43,
        ItemAssemblyFormula = 44,
        ItemAssemblyUnits = 45,
        ItemAssemblyFormula2 = 46,
        ItemAssemblyUnits2 = 47,
        ItemAssemblyId = 48,
        ItemCountSymbol = 49,
        ItemCountSymbolSize = 50,
        ItemCountLength = 51,
        ItemCountLengthUOM = 52,
        ItemCountHeight = 53,
        ItemCountHeightUOM = 54,
        ItemCountThickness = 55,
        ItemCountThicknessUOM = 56,
        ItemLinearHeight = 57,
        ItemLinearHeightUOM = 58,
        ItemLinearThickness = 59,
        ItemLinearThicknessUOM = 60,
        ItemAreaThickness = 61,
        ItemAreaThicknessUOM = 62,
        ItemAreaHatch = 63,
        ItemAreaAngle = 64,
        ItemAreaScale = 65,
        ObjectUnderAssembly = 66,
        ObjectComplexity = 67,
        ObjectQuantity1 = 68,
        ObjectQuantity1UOM = 69,
        ObjectQuantity2 = 70,
        ObjectQuantity2UOM = 71,
        ObjectTimeUOM = 72,
        ObjectMaterialCost = 73,
        ObjectMaterialTotalCost = 74,
        ObjectLaborCost = 75,
        ObjectLaborTotalCost = 76,
        ObjectEquipmentCost = 77,
        ObjectEquipmentTotalCost = 78,
        ObjectSubcontractorCost = 79,
        ObjectSubcontractorTotalCost = 80,
        ObjectTimeCost = 81,
        ObjectTimeTotalCost = 82,
        ObjectTotalCost = 83,
        ObjectTimeQuantityIndex = 84,
        ObjectMaterialQuantityIndex = 85,
        ObjectLaborQuantityIndex = 86,
        ObjectSubcontractorQuantityIndex = 87,
        ObjectEquipmentQuantityIndex = 88,
        ObjectSheetID = 89,
        ObjectSheetName = 90,
        ObjectSectionName = 91,
        ObjectIsAutoTakeoff = 92,
        ObjectLinearLength = 93,
        ObjectLinearLengthUOM = 94,
        ObjectLinearSegmentCount = 95,
        ObjectAreaPerimeter = 96,
        ObjectAreaPerimeterUOM = 97,
        ObjectAreaArea = 98,
        ObjectAreaAreaUOM = 99,
        ObjectCountCount = 100,
        ObjectCountCountUOM = 101,
        ObjectAssemblyQuantity1 = 102,
        ObjectAssemblyQuantity1UOM = 103,
        ObjectAssemblyQuantity2 = 104,
        ObjectAssemblyQuantity2UOM = 105,
        ObjectAssemblyMaterialCost = 106,
        ObjectAssemblyMaterialTotalCost = 107,
        ObjectAssemblyLaborCost = 108,
        ObjectAssemblyLaborTotalCost = 109,
        ObjectAssemblySubcontractorCost = 110,
        ObjectAssemblySubcontractorTotalCost = 111,
        ObjectAssemblyTotalCost = 112,
        ObjectAssemblyFormula = 113,
        ObjectAssemblyFormula2 = 114,
        ItemQuantity1Type = 115,
        ItemQuantity2Type = 116,
        DWFPropertyName = 117,
        DWFNativeType = 118,
        DWFNativeUnits = 119,
        DWFNativeValue = 120,
        DWFDisplayValue = 121,
        WBS = 122,
        ConcatWBS = 123,
        AssemblyEquipment = 124,
        AssemblyTotalTime = 125,
        AssemblyTotalTimeUOM = 126,
        AssemblyHeight = 127,
        AssemblyHeightUOM = 128,
        AssemblyVolume = 129,
        AssemblyVolumeUOM = 130,
        SheetStructure = 131,
        MeasurementThickness = 132,
        MeasurementThicknessUOM = 133,
        ClassName = 134,
        HoursComplexity = 135,
        HoursUnit = 136,
        HoursSymbol = 137,
        TimeIntensity = 138,
        TimeComplexity = 139,
        TimeCosts = 140,
        TimeReferenceCosts = 141,
        TimeCostsTimePerUnit = 142,
        TimeCSR = 143,
        EquipmentCosts = 144,
        EquipmentReferenceCosts = 145,
        SubcontractCosts = 146,
        SubcontractReferenceCosts = 147,
        OtherCosts = 148,
        OtherReferenceCosts = 149,
        DocumentTimeCosts = 150,
        DocumentEquipmentCosts = 151,
        DocumentSubcontractCosts = 152,
        DocumentOtherCosts = 153,
        DocumentTotalCosts = 154,
        SectionQuantity = 155,
        SectionTimeIntensity = 156,
        SectionHoursUnit = 157,
        SectionEquipmentCosts = 158,
        SectionSubcontractCosts = 159,
        SectionOtherCosts = 160,
        SectionTotalCosts = 161,
        SectionCostIntensity = 162,
        ProjectTotalArea = 163,
        ProjectPlanArea = 164,
        ProjectTotalAreaSymbol = 165,
    }

    /// <summary>
    /// Defines the main object that interfaces between the host and all custom plugin components.
    /// This is an abstract class so it is necessary to derrive from this object and implement the 
    /// Components member.  The implementation and use of this plugin is specific to the host application
    /// that will be loading this plugin.
    /// </summary>
    public abstract class TakeoffPlugin
    {
        /// <summary>
        /// Implements a Dictionary of system types and their associated component types for this plugin.
        /// This list should contain all of the available types that are in the assembly that is to be exposed
        /// from this plugin.  The Key.Value of the map can be typed as Type, this is an object that must be a 
        /// concrete class that implements one or more of the ITakeoffPluginComponent derrived classes.
        /// For a list of the various component types see the TakeoffPluginComponentType enum.
        /// </summary>
        public abstract IDictionary<Type, TakeoffPluginComponentType> Components
        {
            // Keys must be concrete types implementing ITakeoffPluginComponent with public
            // parameterless constructors; the loader creates one instance of each. A key that
            // fails the cast or constructor aborts loading the rest of that assembly.
            get;
        }
    }

    #region ITakeoffPluginComponent
    /// <summary>
    /// The elements of the ITakeoffPluginComponent interface define the minimum requirements that a concrete
    /// implementation of a specific type of plugin must support to be useable.  It is necessary to derrive 
    /// from one of the derrived classes that themselves derrive from this interface.  Those derrived interfaces
    /// are ITakeoffPluginExporter, ITakeoffPluginImporter, etc. depending on the type of component your plugin
    /// represents.
    /// </summary>
    public interface ITakeoffPluginComponent : IDisposable
    {
        /// <summary>
        /// A string value that identifies this plugin.  This name will be used in various lists and tooltips.
        /// For importers and exporters this will be the name by which the user can identify this plugin type in
        /// lists of Templates and Exorters.  Its a good idea to keep this name short and descriptive so that it
        /// can be easily identified by the user.  There is no maximum length for this string, but users might
        /// not like treeviews with tons of noname columns.
        /// </summary>
        string Name
        {
            get;
        }
        /// <summary>
        /// Identifies the TakeoffPluginComponentType of this plugin.
        /// </summary>
        TakeoffPluginComponentType PluginType
        {
            // The loader files components by the value given in TakeoffPlugin.Components, not by
            // this property.
            get;
        }

        /// <summary>
        /// Retrieves the current options for this plugin, allows persistence so that the data may be saved.
        /// If the host does not implement a call to retrieve this data, it will be called once per session.
        /// In otherwords, the exporter will be initialized with its default options once, then if changes are
        /// needed GetOptions/SetOptions calls are used to modify the structure.
        /// </summary>
        /// <returns>Returns a specialized opbject that contains this plugins default options. 
        /// This is an implementation defined type.</returns>
        object GetOptions();

        /// <summary>
        /// Since the exporter needs to save its options in the app, it implements an override 
        /// (not part of the interface) that it to be called when options are loaded.
        /// </summary>
        /// <param name="opt">An object containing the prior default values for initialization.</param>
        void SetOptions(object opt);
    }// interface ITakeoffPluginComponent

    #endregion

    #region ITakeoffPluginExporter
    /// <summary>
    /// An object implementing this interface may be a TakeoffPluginComponentType of either FileExporter or
    /// TemplateExporter.  Plugins of this type are loaded by the host application/ host interface via the use
    /// of Helpers.TakeoffPluginUtilities.GetPluginComponents() call to load all plugins of type
    /// TakeoffPluginComponentType.FileExporter or TakeoffPluginComponentType.TemplateExporter.
    /// This interface may be implemented and the plugin in question may implement only one of the two
    /// available types of Exporters, which is not to say that this interface does not include methods for 
    /// both types but rather that all of the inherited and defined methods in this interface are available
    /// for FileExporter and TemplateExporter types.
    /// </summary>
    public interface ITakeoffPluginExporter : ITakeoffPluginComponent
    {

        /// <summary>
        /// A string defining the extensoin that this plugin supports for exporting.
        /// Please note that a plugin may only support one extension and that if
        /// two plugins have the same file extension FileDescription, the first
        /// one loaded will be replaced by the second.  It is fully acceptable to
        /// have the same extension for both a FileExporter and a TemplateExporter.
        /// </summary>
        string FileExtension
        {
            // The loader sorts exporters by this value and throws on null, so it should never be
            // null.
            get;
        }

        /// <summary>
        /// A string value that is used to identify the format of this plugin to the
        /// user via the file selection dialog.s
        /// </summary>
        string FileDescription
        {
            get;
        }

        /// <summary>
        /// Called by the host to request the opportunity for work to be accomplished prior to the
        /// the host withdrawing the given data set that this plugin is to act upon.  This is the
        /// main opportunity for the exporter to perform any user interface elements as well as
        /// to perform any other special tasks that if they were not already completed by this
        /// method would throw an exception in the host.  A possible use for this method is to
        /// retrieve a list of supporting components for this implemention of the host (i.e. an 
        /// assumed c:\path\here\file.xsd and c:\path\here\file.xml) and present the user with a browse
        /// dialog, save the paths for use in the dependant methods.
        /// </summary>
        /// <param name="fileName">The string file path where the exporter expects to place the file
        /// when the host extraction is complete.</param>
        /// <param name="options">An object containing the user defined export options pertaining to
        /// this plugin. The details of this object are implementation defined.  No checking is
        /// performed by the host, so cast the object at your own risk.</param>
        void Prepare(string fileName, object options);

        /// <summary>
        /// Called by the host after the data extraction has completed.  This call is nearly always followed by
        /// a call to dispose, though that is not guaranteed.
        /// </summary>
        void Close();

        /// <summary>
        /// Plugins that wish to accept a scoped data set may implement this method.  If left unimplemented
        /// by the plugin this method will always return TRUE and the exporter will receive a full set of data
        /// over its lifetime.  This method is called by the host immediately prior to the BeginNode() call
        /// and the host application may choose to not pass the data that would normally be associated with
        /// the call to BeginNode() at the host's discretion.  This method, when implemented by the exporter
        /// may be used to modify the quantity of data that is sent to the BeginNode/EndNode and SendData
        /// methods.
        /// </summary>
        /// <param name="scope">The TakeoffExporterScope value is used to identify the operational behavior
        /// of the host.</param>
        /// <param name="name">The result of this call has no relationship or bearing on any other calls and is
        /// strictly used to determine if the data structure should be created and idetify the name of the 
        /// context within which the data will appear.  This call is paired with the call to close that
        /// context in this call's index to EndNode.
        /// </param>
        /// <param name="current">When true the host is implying that this call is directly associated with the
        /// end of a BeginNode, SendData(), Send(), EndNode() sequence and if the exporter desires the
        /// opportunity to enclose all of it as per the call to EndNode this method is the opportunity to 
        /// request that.</param>
        /// <returns>Returns TRUE of the BxeginNode, ___, EndNode, block is to be sent to the plugin exporter.
        /// Returns FALSE if the exporter is not interested in receiving the enclosed data.</returns>
        bool AcceptDataForScope(TakeoffExporterScope scope, string name, bool current);

        /// <summary>
        /// This method is called by the host when a new context is encountered in the host.
        /// The host will continue to send data to the exporter using the SendData() method
        /// until it exhausts the available data in this output context.  In the case of a node
        /// which has no relevant data, the host may choose to bypass applicable SendData()
        /// methods or to substitute a TakeoffExportException::NoData exception.
        /// </summary>
        /// <param name="name">A value of the string name of the new context.</param>
        /// <param name="type">A value that indicates the type of context that is being requested.</param>
        void BeginNode(string name, TakeoffExporterNodeType type);

        /// <summary>
        /// This method is called by the host to signal the completion of a data transmission.
        /// That is to say that after all the BeginNode, SendData, EndNode events are closed
        /// no more data will flow into the plugin for this instance.  This is, mostly, a redundant
        /// call to the Close() method but none the less implemenated in this fashion.
        /// </summary>
        void DataSendComplete();

        /// <summary>
        /// This methods is called by the host to indicate that an output scope which was opened
        /// with a corresponding call to BeginNode has completed.  This is done when all of the
        /// SendData methods have been called (or not, and an exception is indicated).
        /// </summary>
        void EndNode();

        /// <summary>
        /// Called by the host to transmit a string data value to the plugin
        /// </summary>
        /// <param name="id">A valid TakeoffExporterNodeDataItem which the host is providing
        /// a corresponding piece of associated data</param>
        /// <param name="data">A string value which represents the data that has been host pulled
        /// for the concurrently applicable TakeoffExporterNodeDataItem</param>
        void SendData(TakeoffExporterNodeDataItem id, string data);

        /// <summary>
        /// Called by the host to transmit an int data value to the plugin
        /// </summary>
        /// <param name="id">A valid TakeoffExporterNodeDataItem which the host is providing
        /// a corresponding piece of associated data</param>
        /// <param name="data">A int value which represents the data that has been host pulled
        /// for the concurrently applicable TakeoffExporterNodeDataItem</param>
        void SendData(TakeoffExporterNodeDataItem id, int data);

        /// <summary>
        /// Called by the host to transmit a double data value to the plugin
        /// </summary>
        /// <param name="id">A valid TakeoffExporterNodeDataItem which the host is providing
        /// a corresponding piece of associated data</param>
        /// <param name="data">A double value which represents the data that has been host pulled
        /// for the concurrently applicable TakeoffExporterNodeDataItem</param>
        void SendData(TakeoffExporterNodeDataItem id, double data);

        /// <summary>
        /// Called by the host to transmit a boolean data value to the plugin
        /// </summary>
        /// <param name="id">A valid TakeoffExporterNodeDataItem which the host is providing
        /// a corresponding piece of associated data</param>
        /// <param name="data">A boolean value which represents the data that has been host pulled
        /// for the concurrently applicable TakeoffExporterNodeDataItem</param>
        void SendData(TakeoffExporterNodeDataItem id, bool data);

        /// <summary>
        /// Called by the host to transmit an object data value to the plugin
        /// </summary>
        /// <param name="id">A valid TakeoffExporterNodeDataItem which the host is providing
        /// a corresponding piece of associated data</param>
        /// <param name="data">A object value which represents the data that has been host pulled
        /// for the concurrently applicable TakeoffExporterNodeDataItem</param>
        void SendData(TakeoffExporterNodeDataItem id, object data);
    }// interface ITakeoffPluginExporter
    #endregion

    #region ITakeoffPluginImporter
    /// <summary>
    /// Defines the interface to an implementation of a TemplateImporter.
    /// </summary>
    public interface ITakeoffPluginImporter : ITakeoffPluginComponent
    {
        /// <summary>
        /// Identifies the full filename that is associated with this plugin.  The value of this is expected
        /// to be populated by the Prepare() method call.
        /// </summary>
        string FileName
        {
            get;
        }

        /// <summary>
        /// A string defining the extension that this plugin supports for exporting.
        /// </summary>
        string FileExtension
        {
            // Importer lists are not sorted, so importers keep the order in which they were
            // loaded.
            get;
        }

        /// <summary>
        /// A string that describes this Importer and may be used by the Host for identifying 
        /// the content of the file to the user.
        /// </summary>
        string FileDescription
        {
            get;
        }

        /// <summary>
        /// Called by the host prior to working with the plugin to determine if the format of the file for which the plugin
        /// is to act upon is correct.  If the plugin does not implement this call it is expected that the call will always
        /// return TRUE and in this case the Import() will be called.  If the plugin returns TRUE (or defaults to this condition)
        /// the host may elect to call Prepare multiple times with different files (most likely on the use returning to a successive
        /// open file dialog).
        /// </summary>
        /// <param name="fileName">The string file path where the exporter expects to place the file
        /// when the host extraction is complete.</param>
        /// <returns>Returns TRUE to indicate that the file is valid and the host can expect the import of the template,
        /// returns FALSE to indicate the validate failure and to prevent the call to Import.</returns>
        bool Validate(string fileName);

        /// <summary>
        /// Called by the host to request the opportunity for work to be accomplished prior to the host 
        /// actually performing the import.  This is the main opportunity for the importer to perform 
        /// any user interface elements as well as to perform any other special tasks that if they were 
        /// not already completed by this method would throw an exception in the host.  A possible use 
        /// for this method is to retrieve a list of supporting component for this implemention of the host
        /// (i.e. an assumed c:\path\here\file.xsd and c:\path\here\file.xml) and present the user with a
        /// browse dialog, save the paths for use in the dependant methods.
        /// </summary>
        /// <param name="fileName">The string file path where the exporter expects to place the file
        /// when the host extraction is complete.</param>
        /// <param name="options">An object containing the user defined export options pertaining to
        /// this plugin. The details of this object are implementation defined.  No checking is
        /// performed by the host, so cast the object at your own risk.</param>
        void Prepare(string fileName, object options);

        /// <summary>
        /// Called by the host to request the performance of the import and transform it into the host data structure.
        /// If an TakeoffImportException is thrown that is of type TakeoffImportException.eError.UserCancelled the
        /// host will presume that the operation is to be abandoned due to request by the user.  All other exceptions
        /// will be presented to the user along with a Message() (not defined in .NET) which will appear along with
        /// the internal error message and will allow the user to decide wether the operation is to continue.
        /// </summary>
        /// <param name="fileName">The string file path where this plugin is to read its data.  This value is that same
        /// as that used by the call to Prepare().</param>
        /// <param name="root">A data structure that the host will examine after the call to this method to determine the
        /// populaed contents of the new template.  This exact object that is returned from this method will be the data
        /// structure used to create new TakeoffHost data.</param>
        void Import(string fileName, TakeoffTemplateImportRoot root);

        /// <summary>
        /// Called by the host after the call to Import().  Called to allow any remaining user interface controls to 
        /// close and to perform any other closing data maintenance.  This call is nearly always followed by
        /// a call to dispose, though that is not guaranteed.
        /// </summary>
        void Close();

        /// <summary>
        /// Called by the host to format an appropriate error message.  If this method is not implemented by
        /// the plugin the host will likely not present an adequate error message and it is the responsibility
        /// of the Host to present the exported message.
        /// </summary>
        /// <param name="e">An exception object to be parsed for output to the user.</param>
        /// <returns>A formatted error message suitable for presentation to the user.</returns>
        string ErrorMessage(Exception e);

    }
    #endregion

    #region ITakeoffPluginXML
    /// <summary>
    /// Defines the interface which various utilities used for plugin development in XML will expose.
    /// Other classes may be derrived from this interface as well, but the elements defined herein are the
    /// minimum requirements for the interface.
    /// </summary>
    public interface ITakeoffPluginXML
    {
        /// <summary>
        /// Provides a simple interface for working with common XmlNamespaceManager objects outside
        /// of the context of a specific method call.  By default the XMLBaseUtilities implementation
        /// of this interface will store this value in NameSpace for use here.
        /// </summary>
        XmlNamespaceManager NameSpace
        {
            get;
        }

        /// <summary>
        /// Processes the AutoXPath as per the described AutoXPath call and returns an XmlNode of the 
        /// result after performing the expression in the context the XmlNode in question.
        /// </summary>
        /// <param name="xNode">The XmlNode by which to interpret the xPath as the Context Node</param>
        /// <param name="xPath">The XPath expression being interpreted and resolved to a single XmlNode</param>
        /// <returns>An XmlNode, or null, that the xPath expression resulted in.</returns>
        XmlNode AutoSelectSingleNode(XmlNode xNode, string xPath);

        /// <summary>
        /// Processes the AutoXPath expression, on the supplied context node, and returns the XmlNodeList
        /// result, which should be an XPath set defined by the AutoXPath expression, and the context node.
        /// </summary>
        /// <param name="xNode">The XmlNode by which to interpret the Xpath expression.</param>
        /// <param name="xPath">The AutoXPath expression to process.</param>
        /// <returns>An XmlNodeList based upon the processing of the AutoXPath expression.</returns>
        XmlNodeList AutoSelectNodes(XmlNode xNode, string xPath);

        /// <summary>
        /// Processes the AutoXPath expression, on the supplied context node, and returns the result of the 
        /// XmlNode in corresponding to the xPath expression in the context of the supplied XmlNode.
        /// </summary>
        /// <param name="xNode">The XmlNode by which to process all XPath expressions.</param>
        /// <param name="xPath">The XPath expression to resolve into an XmlNode instance.</param>
        /// <param name="xNameSpaceManager">The supporting XmlNamespaceManager by which the xNode is accessed.
        /// This class is used to resolve any xpath expressions which may be affected by using a namespace node.</param>
        /// <returns>The XmlNode corresponding to the XPath expression.</returns>
        XmlNode AutoSelectSingleNode(XmlNode xNode, string xPath, XmlNamespaceManager xNameSpaceManager);

        /// <summary>
        /// Processes the AutoXPath expression, on the supplied context node, and returns the XmlNodeList
        /// result, which should be an XPath set defined by the AutoXPath expression, and the context node.
        /// </summary>
        /// <param name="xNode">The XmlNode by which to resolve the XPath expressions.</param>
        /// <param name="xPath">The Xpath expression which is to be resolved.</param>
        /// <param name="xNameSpaceManager">The supporting XmlNamespaceManager by which the xNode is accessed.
        /// This class is used to resolve any xpath expressions which may be affected by using a namespace node.</param>
        /// <returns>The XmlNodeList which is resolves from the AutoXPath Expression, NULL if no items appear using
        /// the AutoXPath call.</returns>
        XmlNodeList AutoSelectNodes(XmlNode xNode, string xPath, XmlNamespaceManager xNameSpaceManager);
    }
    #endregion
}
