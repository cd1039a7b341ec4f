using System;
using System.ComponentModel;

namespace Autodesk.Takeoff.Common
{
    /// <summary>
    /// A command of the program that can be run on its own (a menu or toolbar action). Its Enabled
    /// and Checked states raise PropertyChanged and EnabledChanged or CheckedChanged when they change,
    /// so that bound menu items and buttons follow them.
    /// </summary>
    public abstract class ACommand : INotifyPropertyChanged
    {
        /// <summary>Creates a command with its identifier.</summary>
        protected ACommand(string identifier)
        {
            Identifier = identifier;
        }

        /// <summary>The identifier the command is registered under.</summary>
        public string Identifier { get; private set; }

        /// <summary>Runs the command.</summary>
        public abstract void DoExecute();

        private bool mEnabled = true;
        private bool mChecked;

        /// <summary>Raised when Enabled or Checked changes, with the name of the property.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised when Enabled changes.</summary>
        public event EventHandler EnabledChanged;

        /// <summary>Raised when Checked changes.</summary>
        public event EventHandler CheckedChanged;

        /// <summary>Whether the command can be run; while the command is locked the value stays as it is.</summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                if (!Locked && mEnabled != value)
                {
                    mEnabled = value;
                    OnStateChanged("Enabled", EnabledChanged);
                }
            }
        }

        /// <summary>Whether Enabled is held as it is.</summary>
        public bool Locked { get; set; }

        /// <summary>Whether the command is on: its panel shown, its mode or tool chosen.</summary>
        public bool Checked
        {
            get { return mChecked; }
            set
            {
                if (mChecked != value)
                {
                    mChecked = value;
                    OnStateChanged("Checked", CheckedChanged);
                }
            }
        }

        /// <summary>Data the caller gives the next run, such as the text to search.</summary>
        public object Tag { get; set; }

        /// <summary>The identifier of the palette the command shows; empty for commands without one.</summary>
        public virtual Guid CommandId
        {
            get { return Guid.Empty; }
        }

        /// <summary>Runs the command when it is enabled.</summary>
        public void Execute()
        {
            Execute(null);
        }

        /// <summary>Runs the command on the object given when it is enabled.</summary>
        public void Execute(object parameter)
        {
            if (Enabled)
            {
                DoExecute(parameter);
            }
        }

        /// <summary>Keeps the state of the command in the user's settings; by default nothing is kept.</summary>
        public virtual void SaveSettings()
        {
        }

        /// <summary>Runs the command on the object given; by default the object is not used.</summary>
        protected virtual void DoExecute(object parameter)
        {
            DoExecute();
        }

        private void OnStateChanged(string propertyName, EventHandler handler)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The identifiers of the commands that the core runs through its commands manager.</summary>
    public static class CommandIdentifiers
    {
        /// <summary>Changes the work breakdown code of an entity.</summary>
        public const string WBSModifyCmd = "WBSModifyCmd";
        /// <summary>Renames an entity.</summary>
        public const string NameModifyCmd = "NameModifyCmd";
        /// <summary>Changes the complexity of an object.</summary>
        public const string ComplexityModifyCmd = "ComplexityModifyCmd";
        /// <summary>Changes the costs of an item.</summary>
        public const string CostModifyCmd = "CostModifyCmd";
        /// <summary>Changes the time of an item.</summary>
        public const string TimeModifyCmd = "TimeModifyCmd";
        /// <summary>Changes the remarks of an entity.</summary>
        public const string RemarksModifyCmd = "RemarksModifyCmd";
        /// <summary>Changes the formula or unit of a quantity.</summary>
        public const string QuantityModifyCmd = "QuantityModifyCmd";
        /// <summary>Overrides a drawing property of an object.</summary>
        public const string ObjectPropertyModfiyCmd = "ObjectPropertyModfiyCmd";
        /// <summary>Gives one formula to many quantities.</summary>
        public const string AutoFillFormulaCmd = "AutoFillFormulaCmd";
        /// <summary>Changes the workbook filter.</summary>
        public const string WorkbookFilterChangedCmd = "WorkbookFilterChangedCmd";
        /// <summary>Adds a component to an item.</summary>
        public const string AddComponentCmd = "AddComponentCmd";
        /// <summary>Drops overrides of values, quantities and properties.</summary>
        public const string ResetValueCmd = "ResetValueCmd";
        /// <summary>Tells that the units of measured values changed.</summary>
        public const string DimensionUnitChangedCmd = "DimensionUnitChangedCmd";
        /// <summary>Overrides measured values.</summary>
        public const string TakeoffValueModifyCmd = "TakeoffValueModifyCmd";
        /// <summary>Shows the properties of an entity.</summary>
        public const string ShowPropertiesCmd = "ShowPropertiesCmd";
        /// <summary>Creates a project.</summary>
        public const string CMD_NEWPROJECT = "NEWPROJECT";
        /// <summary>Opens a project.</summary>
        public const string CMD_OPEN = "OPEN";
        /// <summary>Opens the project of the recent-files list the user clicked.</summary>
        public const string CMD_RECENTFILE = "RECENTFILE";
        /// <summary>Closes the project.</summary>
        public const string CMD_CLOSE = "CLOSE";
        /// <summary>Saves the project.</summary>
        public const string CMD_SAVE = "SAVE";
        /// <summary>Saves the project in another file.</summary>
        public const string CMD_SAVEAS = "SAVEAS";
        /// <summary>Changes the settings of the project.</summary>
        public const string CMD_PROJECTSETTING = "PROJECTSETTING";
        /// <summary>Publishes the sheets to a drawing file.</summary>
        public const string CMD_PUBLISHTODWF = "PUBLISHTODWF";
        /// <summary>Imports sheets.</summary>
        public const string CMD_IMPORT = "IMPORT";
        /// <summary>Imports templates.</summary>
        public const string CMD_ADDTEMPLATE = "ADDTEMPLATE";
        /// <summary>Exports a report.</summary>
        public const string CMD_SAVEREPORT = "SAVEREPORT";
        /// <summary>Exports the project as a template.</summary>
        public const string CMD_SAVEPROJECTASTEMPLATE = "SAVEPROJECTASTEMPLATE";
        /// <summary>Exports the workbook.</summary>
        public const string CMD_EXPORT = "EXPORT";
        /// <summary>Prints sheets and models.</summary>
        public const string CMD_PRINT = "PRINT";
        /// <summary>Prints the workbook.</summary>
        public const string CMD_PRINTWORKBOOK = "PRINTWORKBOOK";
        /// <summary>Prints a report.</summary>
        public const string CMD_PRINTREPORT = "PRINTREPORT";
        /// <summary>Closes the program.</summary>
        public const string CMD_EXIT = "EXIT";
        /// <summary>Undoes the last change.</summary>
        public const string CMD_UNDO = "UNDO";
        /// <summary>Redoes the last change undone.</summary>
        public const string CMD_REDO = "REDO";
        /// <summary>Cuts the selection.</summary>
        public const string CMD_CUT = "CUT";
        /// <summary>Pastes the clipboard.</summary>
        public const string CMD_PASTE = "PASTE";
        /// <summary>Deletes the selection.</summary>
        public const string CMD_DELETE = "DELETE";
        /// <summary>Selects everything.</summary>
        public const string CMD_SELECTALL = "SELECTALL";
        /// <summary>Changes the preferences of the user.</summary>
        public const string CMD_PREFERECES = "PREFERENCES";
        /// <summary>Searches the project for the text in Tag; a cancelled search is not kept.</summary>
        public const string CMD_SEARCH = "SEARCH";
        /// <summary>The identifier of the documents palette.</summary>
        public static readonly Guid GuidDocuments = new Guid("5B1C7A2E-3D4F-4E6A-9B8C-1D2E3F4A5B6C");
        /// <summary>Creates an item beside or under the selection.</summary>
        public const string CreateItemCmd = "CreateItemCmd";
        /// <summary>Creates a group beside or under the selection.</summary>
        public const string CreateTakeoffGroupCmd = "CreateTakeoffGroupCmd";
        /// <summary>Creates an item holding the selected objects.</summary>
        public const string CreateItemFromSelectionCmd = "CreateItemFromSelection";
        /// <summary>Deletes the selected entities.</summary>
        public const string DeleteCmd = "DeleteCmd";
        /// <summary>Merges the selected groups into the first one.</summary>
        public const string MergeEntityCmd = "MergeEntityCmd";
        /// <summary>Copies the selected entities beside them.</summary>
        public const string DuplicateEntityCmd = "DuplicateEntityCmd";
        /// <summary>Selects all objects of the selected item.</summary>
        public const string SelectObjectCmd = "SelectObjectCmd";
        /// <summary>Assigns the objects of the selected model items to a catalog item.</summary>
        public const string AssignmentCmd = "AssignmentCmd";
        /// <summary>Takes assigned objects back to the items they came from.</summary>
        public const string UnassignmentCmd = "UnassignmentCmd";
        /// <summary>Makes all assigned objects the own objects of their items.</summary>
        public const string AssimilateCmd = "AssimilateCmd";
        /// <summary>Shows or hides entities.</summary>
        public const string EntityVisibleChangedCmd = "EntityVisibleChangedCmd";
        /// <summary>Locks or unlocks entities.</summary>
        public const string EntityLockedChangedCmd = "EntityLockedChangedCmd";
        /// <summary>Moves the selected entities under the entity they were dropped on.</summary>
        public const string DragDopEntityCmd = "DragDopEntityCmd";
        /// <summary>Assigns the objects of dropped model items to the catalog item they were dropped on.</summary>
        public const string DragDropAssignmentCmd = "DragDropAssignmentCmd";
        /// <summary>Gives items another type.</summary>
        public const string RedefineItemCmd = "RedefineItemCmd";
        /// <summary>Copies document elements to the clipboard.</summary>
        public const string CopySectionCmd = "CopySectionCmd";
        /// <summary>Cuts document elements to the clipboard.</summary>
        public const string CutSectionCmd = "CutSectionCmd";
        /// <summary>Pastes the document elements of the clipboard at an element.</summary>
        public const string PasteSectionCmd = "PasteSectionCmd";
        /// <summary>Deletes document elements.</summary>
        public const string DeleteSectionCmd = "DeleteSectionCmd";
        /// <summary>Moves document elements to a target element.</summary>
        public const string MoveSectionCmd = "MoveSectionCmd";
    }
}
