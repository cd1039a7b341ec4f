using System.Collections.Generic;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Interfaces.Projects
{
    /// <summary>An open takeoff project: its documents, its takeoff tree and its settings.</summary>
    public interface ITakeoffProject
    {
        /// <summary>The takeoff tree.</summary>
        ITakeoffEntityProcessor EntityProcessor { get; }
        /// <summary>The settings saved with the project.</summary>
        ITakeoffProjectSettings ProjectSettings { get; }
        /// <summary>The documents (sheets) of the project.</summary>
        IDocumentManager DocumentManager { get; }
        /// <summary>Whether the project measures in metric units.</summary>
        bool IsMetric { get; }
        /// <summary>The currency symbol of the costs.</summary>
        string Currency { get; }
        /// <summary>What the project is doing.</summary>
        TakeoffProjectState State { get; }
        /// <summary>Whether the project has changes not saved.</summary>
        bool IsDirty { get; set; }
        /// <summary>The file of the project.</summary>
        string FilePath { get; }
        /// <summary>The name of the project.</summary>
        string ProjectName { get; }
        /// <summary>The file the project is kept in on this machine.</summary>
        string LocalFilePath { get; }
        /// <summary>The password of the project file; empty for none.</summary>
        string Password { get; }
        /// <summary>The connection to the project's store.</summary>
        ITakeoffDbConnection ActiveDbConnection { get; }

        /// <summary>Saves the project to its file; an inner save leaves it marked as changed.</summary>
        bool Save(bool innerSave);
    }

    /// <summary>The connection to the store of a project.</summary>
    public interface ITakeoffDbConnection
    {
        /// <summary>The connection of the store itself.</summary>
        object NativeConnection { get; }
    }

}

namespace Autodesk.Takeoff.Common.Interfaces
{
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Utilities.UOM;

    /// <summary>Settings saved with a project: named integers and objects, and the workbook layout.</summary>
    public interface ITakeoffProjectSettings
    {
        /// <summary>The saved columns of the detail views.</summary>
        IList<ColumnInfo> WbDetailColumnList { get; set; }
        /// <summary>The saved columns of the summary views.</summary>
        IList<ColumnInfo> WbSummaryColumnList { get; set; }
        /// <summary>Sets the order of the workbook tabs: group number to tab index.</summary>
        IDictionary<int, int> WbTabOrderDictionary { set; }

        /// <summary>The saved tab order of the given groups, in tab order.</summary>
        IDictionary<int, int> GetWbTabOrderDictionary(IList<int> groupIDs);
        /// <summary>Reads a named integer; the value is left as it is when there is none.</summary>
        bool GetProjectSetting(string name, ref int value);
        /// <summary>Stores a named value; an existing one is replaced only when overwrite is set.</summary>
        void AddProjectSetting(string name, object value, bool overwrite);
        /// <summary>Reads a named number; the value is left as it is when there is none.</summary>
        bool GetProjectSetting(string name, ref double value);
        /// <summary>Reads a named flag; the value is left as it is when there is none.</summary>
        bool GetProjectSetting(string name, ref bool value);

        /// <summary>The saved columns of the takeoff list.</summary>
        List<ColumnInfo> TLPColumnInfoList { get; set; }
        /// <summary>The custom filters of the takeoff list.</summary>
        List<CustomFilter> CustomFilterList { get; set; }

        /// <summary>Whether every sheet takes the project's default drawing unit.</summary>
        bool DrawingUnitsDefaultCheckBoxChecked { get; set; }
        /// <summary>Whether the default check box of the properties dialog is bound to the setting.</summary>
        bool DrawingUnitCheckBoxBinding { get; set; }
        /// <summary>The project's default drawing unit; UOMUnknown when none is set.</summary>
        UnitOfMeasurement DefaultUnitOfDrawingUnit { get; set; }
    }
}
