using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>The core of the program: commands, event managers and the selection.</summary>
    public interface ITakeoffCore
    {
        /// <summary>The selected entities.</summary>
        ITakeoffSelectionSet SelectionSet { get; }
        /// <summary>The events of the takeoff tree.</summary>
        ITakeoffEventManager TakeoffEventManager { get; }
        /// <summary>The events of projects.</summary>
        IProjectEventManager ProjectEventManager { get; }
        /// <summary>The events of documents.</summary>
        IDocumentEventManager DocumentEventManager { get; }
        /// <summary>The events of the program window.</summary>
        ICoreEventManager CoreEventManager { get; }
        /// <summary>What the user works on.</summary>
        ITakeoffInstanceEditor TakeoffInstanceEditor { get; }
        /// <summary>Runs commands by identifier.</summary>
        ITakeoffCommandsManager TakeoffCommandsManager { get; }

        /// <summary>The tools of the viewer.</summary>
        IToolsManager ToolsManager { get; }
        /// <summary>The drawing viewer.</summary>
        Control ViewerControl { get; }
        /// <summary>The report viewer.</summary>
        Control ReportViewer { get; }

        /// <summary>Raised when the core and the main window are ready.</summary>
        event EventHandler TakeoffCoreInitialized;
        /// <summary>Raised first when the core builds a context menu, with where it is to appear.</summary>
        event EventHandler<PreCreateContextMenuEventArgs> PreCreateContextMenu;
        /// <summary>Raised for each item of the context menu being built.</summary>
        event EventHandler<CreateUIContextMenuEventArgs> CreateContextMenu;
        /// <summary>Raised when the context menu is built and is to be shown.</summary>
        event EventHandler ShowContextMenu;
        /// <summary>Raised when the context menu is to be closed.</summary>
        event EventHandler CloseContextMenu;

        /// <summary>Tells the core that the main window has its bars and palettes: the windows the user had open are shown again.</summary>
        void FormInitialized();

        /// <summary>Whether plugins of the given kind ("EXPORT", "SAVEPROJECTASTEMPLATE", or a component type) are there.</summary>
        bool IsEnablePlugins(string kind);
        /// <summary>The command registered under the identifier; null if there is none.</summary>
        ACommand GetCommandByIdentifier(string identifier);

        /// <summary>The running program.</summary>
        ITakeoffInstance TakeoffInstance { get; }
        /// <summary>Copies and clears the takeoff entities on the clipboard.</summary>
        IMarkupCCPProcessor MarkupCCPProcessor { get; }
        /// <summary>Reads the drawing properties of objects.</summary>
        ITakeoffEntityDbHelper TakeoffEntityDbHelper { get; }

        /// <summary>Runs a command made by a part and keeps it for undo.</summary>
        void OnCommandEvent(object command);
        /// <summary>The bookmarks panel of the viewer.</summary>
        Control BookmarksControl { get; }
        /// <summary>The layers panel of the viewer.</summary>
        Control LayersControl { get; }
        /// <summary>The model panel of the viewer.</summary>
        Control ModelControl { get; }
        /// <summary>The navigator panel of the viewer.</summary>
        Control NavigatorControl { get; }
        /// <summary>The search panel of the viewer.</summary>
        Control SearchControl { get; }
        /// <summary>The sheet comparisons of the open project.</summary>
        ICompareProcessor CompareProcessor { get; }
        /// <summary>Shows and hides the legends of sheets.</summary>
        ISheetLegendProcessor SheetLegendProcessor { get; }
        /// <summary>The viewer's tool that measures a length to set a scale.</summary>
        ICustomScaleTool CustomScaleTool { get; }

        /// <summary>Makes the tool with the given command identifier the active one.</summary>
        void ChangeActiveTool(string toolCommand);
        /// <summary>Whether any sheet still has to be visited in the viewer.</summary>
        bool HasPendingVisiting();
        /// <summary>Whether the sheet has to be visited in the viewer.</summary>
        bool GetSheetVisitingDirty(string href);
        /// <summary>Marks the sheet as to be visited in the viewer, or as visited.</summary>
        void SetSheetVisitingDirty(string href, bool dirty);
        /// <summary>Whether the sheet has changes that the viewer has to take in.</summary>
        bool GetSheetNeedHandle(string href);
    }

    /// <summary>The events raised when the takeoff tree changes.</summary>
    public interface ITakeoffEventManager
    {
        /// <summary>Entities were created.</summary>
        event EventHandler<CreateEntityEventArgs> OnEntityCreated;
        /// <summary>Entities were deleted.</summary>
        event EventHandler<DeleteTakeoffEntityEventArgs> OnEntityDeleted;
        /// <summary>Values of entities changed.</summary>
        event EventHandler<UpdateEntityEventArgs> OnEntityUpdated;
        /// <summary>Entities were moved to another parent.</summary>
        event EventHandler<MoveEntityEventArgs> OnEntityMoved;
        /// <summary>The work breakdown code of entities changed.</summary>
        event EventHandler<WBSModifyEventArgs> OnWBSModify;
        /// <summary>The name of entities changed.</summary>
        event EventHandler<NameModifyEventArgs> OnNameModify;
        /// <summary>The remarks of entities changed.</summary>
        event EventHandler<RemarksModifyEventArgs> OnRemarksModify;
        /// <summary>Components were added to an item.</summary>
        event EventHandler<AddComponentEventArgs> OnAddComponent;
        /// <summary>Components were deleted.</summary>
        event EventHandler<DeleteComponentEventArgs> OnDeleteComponent;
        /// <summary>A component changed.</summary>
        event EventHandler<ModifyComponentEventArgs> OnModifyComponent;
        /// <summary>Entities were locked or unlocked.</summary>
        event EventHandler<StatesChangedEntitiesArgs> OnEntitiesLockedChanged;
        /// <summary>Entities were shown or hidden.</summary>
        event EventHandler<StatesChangedEntitiesArgs> OnEntitiesVisibleChanged;
        /// <summary>The colour of an item changed.</summary>
        event EventHandler<ColorModifiedEventArgs> ColorChanged;
        /// <summary>Objects were assigned to other items.</summary>
        event EventHandler<EntityAssignedEventArgs> EntitiesAssigned;
        /// <summary>Objects were taken back from the items they were assigned to.</summary>
        event EventHandler<EntityUnassignedEventArgs> EntitiesUnassigned;
        /// <summary>The workbook filter changed.</summary>
        event EventHandler<WorkbookFilterChangedEventArgs> WorkbookFilterChanged;
        /// <summary>The takeoff tree was replaced: a project was loaded.</summary>
        event EventHandler<DataReplaceEventArgs> OnDataReplace;
        /// <summary>Objects are to be shown in the takeoff list.</summary>
        event EventHandler<LocateObjectEventArgs> OnLocateObject;
        /// <summary>Entities were changed at a new time.</summary>
        event EventHandler<SetLastModifiedTimeEventArgs> LastModifiedTimeChanged;
        /// <summary>Dimensions of objects were mapped to other drawing properties.</summary>
        event EventHandler<MappingChangedEventArgs> MappingChanged;
        /// <summary>Assigned objects became the own objects of their items.</summary>
        event EventHandler<EntityAssimilatedEventArgs> EntitiesAssimilated;
        /// <summary>An entity is to be renamed in place.</summary>
        event EventHandler<EntityEditingEventArgs> EntityEditing;
        /// <summary>An entity is to be shown with what it holds.</summary>
        event EventHandler<EntityExpandedEventArgs> EntityExpanded;
        /// <summary>Entities were copied to the clipboard, or the clipboard was cleared.</summary>
        event EventHandler<EntitiesCopiedEventArgs> EntitiesCopied;
        /// <summary>Markups were drawn for objects.</summary>
        event EventHandler<MarkupViewsEventArgs> EntitiesViewsAdded;
        /// <summary>The legends of sheets were shown or hidden.</summary>
        event EventHandler<LegendVisibilityChangedEventArgs> LegendVisibilityChanged;
    }

    /// <summary>The events raised when projects open, save and close.</summary>
    public interface IProjectEventManager
    {
        /// <summary>A project was loaded or created.</summary>
        event EventHandler<ProjectEventArgs> Loaded;
        /// <summary>A project is about to be saved.</summary>
        event EventHandler<ProjectCancelEventArgs> Saving;
        /// <summary>A project was saved.</summary>
        event EventHandler<ProjectSavedEventArgs> Saved;
        /// <summary>A project was closed.</summary>
        event EventHandler<ProjectEventArgs> Closed;
        /// <summary>A project is about to be loaded.</summary>
        event EventHandler<ProjectCancelEventArgs> Loading;
        /// <summary>The open project got changes not saved.</summary>
        event EventHandler<ProjectEventArgs> Dirtying;
    }

    /// <summary>The events raised when documents change.</summary>
    public interface IDocumentEventManager
    {
        /// <summary>A sheet was activated.</summary>
        event EventHandler<SectionEventArgs> SectionActivated;
        /// <summary>Properties of document elements changed.</summary>
        event EventHandler<SectionPropertyChangedEventArgs> PropertiesChanged;
        /// <summary>A sheet is about to be activated.</summary>
        event EventHandler<SectionCancelEventArgs> SectionActivating;
        /// <summary>The document tree was replaced: a project was loaded.</summary>
        event EventHandler<SectionsEventArgs> SectionsReplace;
        /// <summary>Elements were added to the document tree.</summary>
        event EventHandler<SectionsEventArgs> SectionsAdded;
        /// <summary>Elements were deleted from the document tree.</summary>
        event EventHandler<SectionsEventArgs> SectionsDeleted;
        /// <summary>Elements were moved in the document tree.</summary>
        event EventHandler<SectionsEventArgs> Reordered;
        /// <summary>The documents are about to be updated.</summary>
        event EventHandler<DocumentEventArgs> Updating;
        /// <summary>The documents were updated.</summary>
        event EventHandler<DocumentEventArgs> Updated;
        /// <summary>A folder was made.</summary>
        event EventHandler<SectionEventArgs> FolderCreated;
        /// <summary>A folder was opened.</summary>
        event EventHandler<SectionEventArgs> FolderActivated;
        /// <summary>Two sheets were compared.</summary>
        event EventHandler<ComparisonResultEventArgs> SheetComparisonCreated;
        /// <summary>A comparison was deleted.</summary>
        event EventHandler<ComparisonResultEventArgs> SheetComparisonDeleted;
        /// <summary>A comparison was renamed, or its differences shown or hidden.</summary>
        event EventHandler<ComparisonResultEventArgs> SheetComparisonModified;
        /// <summary>A comparison became the one shown.</summary>
        event EventHandler<ComparisonResultEventArgs> SheetComparisonSelected;
    }

    /// <summary>The events of the program window.</summary>
    public interface ICoreEventManager
    {
        /// <summary>The main menu was opened.</summary>
        event EventHandler<EventArgs> MainMenuShown;
    }

    /// <summary>What the user works on.</summary>
    public interface ITakeoffInstanceEditor
    {
        /// <summary>The address of the active sheet; empty when none is active.</summary>
        string CurrentSectionHref { get; }
    }

    /// <summary>The selected entities of the takeoff tree.</summary>
    public interface ITakeoffSelectionSet
    {
        /// <summary>The selected entities.</summary>
        ReadOnlyCollection<ITakeoffEntity> SelectedEntity { get; }
        /// <summary>The entity with the focus; null when none has it.</summary>
        ITakeoffEntity FocusedEntity { get; }

        /// <summary>Raised when entities are selected or unselected.</summary>
        event EventHandler<ObservablesSelectedEventArgs> SelectionChanged;

        /// <summary>Makes the given entities the selection.</summary>
        void Select(IList<ITakeoffEntity> entities);
        /// <summary>Gives the focus to the entity.</summary>
        void SetFocus(ITakeoffEntity entity);

        /// <summary>Everything selected: the entities, and whatever else can be picked in the viewer.</summary>
        ReadOnlyCollection<object> SelectedObservable { get; }

        /// <summary>Whether the entity is selected.</summary>
        bool IsSelected(ITakeoffEntity entity);
    }

    /// <summary>Runs the commands of the core by identifier.</summary>
    public interface ITakeoffCommandsManager
    {
        /// <summary>Runs the command with its context; false if no command has the identifier.</summary>
        bool ExcuteCommand(string identifier, object context);
    }

    /// <summary>The main window, as the parts see it.</summary>
    public interface ITakeoffForm
    {
        /// <summary>The keyboard shortcuts of the window.</summary>
        IHotkeyManager HotkeyManager { get; }
        /// <summary>The control of the documents palette.</summary>
        Control DocumentsControl { get; }
        /// <summary>The takeoff list palette.</summary>
        ITakeoffListPalette TakeoffListPalette { get; }
        /// <summary>The workbook.</summary>
        IWorkbookProcessor WorkbookProcessor { get; }
        /// <summary>The toolbar that follows the active tool.</summary>
        IContextualToolbar ContextualToolbar { get; }
        /// <summary>Whether the tool palette is shown.</summary>
        bool ToolPaletteVisible { get; set; }
        /// <summary>Whether the window is the active one.</summary>
        bool IsActivated { get; }

        /// <summary>Creates a palette with the given identifier, docked on the window.</summary>
        IControlPalette CreateControlPalette(Guid identifier);
        /// <summary>The palette with the given identifier; null if there is none.</summary>
        IControlPalette FindControlPalette(Guid identifier);
        /// <summary>Restores the layout of bars and palettes saved on close, or the default layout.</summary>
        void RestoreLayoutFromXml(bool defaultLayout);
        /// <summary>The window.</summary>
        Form Form { get; }
        /// <summary>The documents palette.</summary>
        IHContentBrowser HContentBrowser { get; }
        /// <summary>The place in the recent-files list of the entry the user clicked last; -1 before any click.</summary>
        int ActiveRecentFileIndex { get; }

        /// <summary>Shows the files as the recent-files list of the File menu.</summary>
        void SetRecentFileList(System.Collections.ArrayList fileList);
        /// <summary>Raised first when the window is about to close; a handler may cancel the close.</summary>
        event FormClosingEventHandler TakeoffFormClosing;
        /// <summary>The central area of the window, where the drawing viewer and the report viewer are.</summary>
        IWorkingArea WorkingArea { get; }
        /// <summary>The place in the recent-reports list of the entry the user clicked last; -1 before any click.</summary>
        int ActiveRecentReportIndex { get; }

        /// <summary>Shows the report templates (TakeoffCrystalReportTemplate) as the recent-reports list of the Report menu.</summary>
        void SetRecentReportsList(System.Collections.ArrayList reportsList);
    }

    /// <summary>The keyboard shortcuts of the main window.</summary>
    public interface IHotkeyManager
    {
        /// <summary>A shortcut key was pressed.</summary>
        event EventHandler<KeyEventArgs> HotkeyDown;
    }

    /// <summary>Copies takeoff entities to the clipboard and clears it.</summary>
    public interface IMarkupCCPProcessor
    {
        /// <summary>Puts the entities of the instance's project on the clipboard; raises EntitiesCopied.</summary>
        void Copy(ITakeoffInstance instance, IList<ITakeoffEntity> entities);
        /// <summary>Empties the clipboard; raises EntitiesCopied with no entities.</summary>
        void ClearClipBoard(ITakeoffInstance instance);
    }

    /// <summary>Reads the drawing properties of objects.</summary>
    public interface ITakeoffEntityDbHelper
    {
        /// <summary>The properties of the object that a dimension may be mapped to: those with a number.</summary>
        IList<InstanceDwfProperty> GetMappableObjectProperties(ITakeoffObject obj);
        /// <summary>The mappable properties that every automatic takeoff object among the entities has.</summary>
        IEnumerable<InstanceDwfProperty> GetCommonMappableObjectProperties(IEnumerable<ITakeoffEntity> entities);
    }

    /// <summary>The workbook, as the main window sees it.</summary>
    public interface IWorkbookProcessor
    {
        /// <summary>The workbook control to put on the window.</summary>
        Control Workbook { get; }
    }
}
