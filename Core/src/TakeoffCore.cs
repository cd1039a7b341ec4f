using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Enums;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;
using Autodesk.Takeoff.Viewer;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// The core of the program: its event managers, the selection, the commands manager with the core's
    /// commands, the commands of the main window, the tools and the viewers.
    /// </summary>
    public class TakeoffCore : ITakeoffCore
    {
        private readonly Dictionary<string, ACommand> mCommands = new Dictionary<string, ACommand>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> mSheetsToVisit = new HashSet<string>();

        private readonly TakeoffInstance mInstance;

        internal TakeoffCore(TakeoffInstance instance)
        {
            mInstance = instance;
            Events = new TakeoffEventManager();
            Projects = new ProjectEventManager();
            Documents = new DocumentEventManager();
            CoreEvents = new CoreEventManager();
            Editor = new TakeoffInstanceEditor();
            Editor.CurrentSectionHref = string.Empty;
            Selection = new TakeoffSelectionSet();
            Commands = new TakeoffCommandsManager();
            CoreCommands.Register(Commands, instance);
            TakeoffListCommands.Register(Commands, instance);
            Instance = instance;
            CCPProcessor = new MarkupCCPProcessor(Events);
            DbHelper = new TakeoffEntityDbHelper();
            Events.OnEntityDeleted += (sender, e) => Selection.Forget(e.DeletedEntities);
            Tools = new ToolsManager();
            Viewer = new CompositeViewer();
            Viewer.MouseDown += Viewer_MouseDown;
            ReportViewerControl = new Autodesk.Takeoff.Viewer.ReportViewer();
            BookmarksPanel = new ViewerPanel("Bookmarks");
            LayersPanel = new ViewerPanel("Layers");
            ModelPanel = new ViewerPanel("Models");
            NavigatorPanel = new ViewerPanel("Navigator");
            SearchResults = new ListBox();
            SearchResults.DoubleClick += SearchResults_DoubleClick;
            PropertiesGrid = new PropertyGrid();
            PropertiesGrid.ToolbarVisible = false;
            Selection.SelectionChanged += (sender, e) => PropertiesGrid.SelectedObject = Selection.SelectedEntity.Count > 0 ? Selection.SelectedEntity[0] : null;
            Documents.SectionActivated += Documents_SectionActivated;
            Documents.PropertiesChanged += Documents_PropertiesChanged;
            Documents.SectionsDeleted += (sender, e) => { if (Editor.CurrentSectionHref.Length == 0) { ShowSheetTitle(string.Empty); } };
            Projects.Loaded += (sender, e) => { if (!e.Failed) { MainWindowCommands.EnableTools(this, true); } };
            Projects.Closed += (sender, e) =>
            {
                MainWindowCommands.EnableTools(this, false);
                mSheetsToVisit.Clear();
                ShowSheetTitle(string.Empty);
            };
            Palettes = new List<PaletteCommand>();
            MainWindowCommands.Register(this, instance);
            CustomScaleTool = new CustomScaleTool(Viewer);
            Comparisons = new CompareProcessor(instance);
            Legends = new SheetLegendProcessor(Events);
            DocumentCommands.Register(this, instance);
            FileCommands.Register(this, instance);
            MenuCommands.Register(this, instance);
        }

        internal TakeoffEventManager Events { get; private set; }
        internal ProjectEventManager Projects { get; private set; }
        internal DocumentEventManager Documents { get; private set; }
        internal TakeoffInstanceEditor Editor { get; private set; }
        internal TakeoffSelectionSet Selection { get; private set; }

        /// <summary>The events of the program window.</summary>
        public CoreEventManager CoreEvents { get; private set; }
        /// <summary>The commands manager.</summary>
        public TakeoffCommandsManager Commands { get; private set; }

        /// <summary>The selected entities.</summary>
        public ITakeoffSelectionSet SelectionSet { get { return Selection; } }
        /// <summary>The events of the takeoff tree.</summary>
        public ITakeoffEventManager TakeoffEventManager { get { return Events; } }
        /// <summary>The events of projects.</summary>
        public IProjectEventManager ProjectEventManager { get { return Projects; } }
        /// <summary>The events of documents.</summary>
        public IDocumentEventManager DocumentEventManager { get { return Documents; } }
        /// <summary>The events of the program window.</summary>
        public ICoreEventManager CoreEventManager { get { return CoreEvents; } }
        /// <summary>What the user works on.</summary>
        public ITakeoffInstanceEditor TakeoffInstanceEditor { get { return Editor; } }
        /// <summary>Runs commands by identifier.</summary>
        public ITakeoffCommandsManager TakeoffCommandsManager { get { return Commands; } }

        /// <summary>The tools of the viewer.</summary>
        public ToolsManager Tools { get; private set; }
        /// <summary>The drawing viewer.</summary>
        public CompositeViewer Viewer { get; private set; }
        /// <summary>The report viewer.</summary>
        public Autodesk.Takeoff.Viewer.ReportViewer ReportViewerControl { get; private set; }
        /// <summary>The entities the last search found.</summary>
        public ListBox SearchResults { get; private set; }
        /// <summary>The properties of the selected entity.</summary>
        public PropertyGrid PropertiesGrid { get; private set; }
        internal ViewerPanel BookmarksPanel { get; private set; }
        internal ViewerPanel LayersPanel { get; private set; }
        internal ViewerPanel ModelPanel { get; private set; }
        internal ViewerPanel NavigatorPanel { get; private set; }
        internal List<PaletteCommand> Palettes { get; private set; }
        /// <summary>The running program.</summary>
        public ITakeoffInstance TakeoffInstance { get { return Instance; } }
        /// <summary>Copies and clears the takeoff entities on the clipboard.</summary>
        public IMarkupCCPProcessor MarkupCCPProcessor { get { return CCPProcessor; } }
        /// <summary>Reads the drawing properties of objects.</summary>
        public ITakeoffEntityDbHelper TakeoffEntityDbHelper { get { return DbHelper; } }

        internal TakeoffInstance Instance { get; private set; }
        internal CompareProcessor Comparisons { get; private set; }
        internal SheetLegendProcessor Legends { get; private set; }
        internal MarkupCCPProcessor CCPProcessor { get; private set; }
        internal TakeoffEntityDbHelper DbHelper { get; private set; }

        /// <summary>Runs an undoable command that a part made and keeps it on the undo stack.</summary>
        public void OnCommandEvent(object command)
        {
            Commands.Execute((UndoableCommand)command);
        }


        /// <summary>The tools of the viewer.</summary>
        public IToolsManager ToolsManager { get { return Tools; } }
        /// <summary>The drawing viewer.</summary>
        public Control ViewerControl { get { return Viewer; } }
        /// <summary>The report viewer.</summary>
        public Control ReportViewer { get { return ReportViewerControl; } }
        /// <summary>The bookmarks panel of the viewer.</summary>
        public Control BookmarksControl { get { return BookmarksPanel; } }
        /// <summary>The layers panel of the viewer.</summary>
        public Control LayersControl { get { return LayersPanel; } }
        /// <summary>The model panel of the viewer.</summary>
        public Control ModelControl { get { return ModelPanel; } }
        /// <summary>The navigator panel of the viewer.</summary>
        public Control NavigatorControl { get { return NavigatorPanel; } }
        /// <summary>The search panel: the entities the last search found.</summary>
        public Control SearchControl { get { return SearchResults; } }
        /// <summary>The properties panel: the properties of the selected entity.</summary>
        public Control PropertiesControl { get { return PropertiesGrid; } }

        /// <summary>The sheet comparisons of the open project.</summary>
        public ICompareProcessor CompareProcessor { get { return Comparisons; } }
        /// <summary>Shows and hides the legends of sheets.</summary>
        public ISheetLegendProcessor SheetLegendProcessor { get { return Legends; } }
        /// <summary>The viewer's tool that measures a length to set a scale.</summary>
        public ICustomScaleTool CustomScaleTool { get; private set; }

        /// <summary>Makes the viewer tool named by the command identifier (as "PAN") the active one.</summary>
        public void ChangeActiveTool(string toolCommand)
        {
            ViewerTool tool;
            if (Enum.TryParse(toolCommand, true, out tool))
            {
                Viewer.CurrentViewerTool = tool;
            }
        }

        /// <summary>Whether any sheet still has to be visited in the viewer.</summary>
        public bool HasPendingVisiting()
        {
            return mSheetsToVisit.Count > 0;
        }

        /// <summary>Whether the sheet has to be visited in the viewer: it was added or its units or scale changed.</summary>
        public bool GetSheetVisitingDirty(string href)
        {
            return mSheetsToVisit.Contains(href);
        }

        /// <summary>Marks the sheet as to be visited in the viewer, or as visited.</summary>
        public void SetSheetVisitingDirty(string href, bool dirty)
        {
            if (dirty)
            {
                mSheetsToVisit.Add(href);
            }
            else
            {
                mSheetsToVisit.Remove(href);
            }
        }

        /// <summary>Whether the sheet has changes that the viewer has to take in: the same as having to be visited.</summary>
        public bool GetSheetNeedHandle(string href)
        {
            return GetSheetVisitingDirty(href);
        }

        /// <summary>Raised when the main window has been given to the instance: the core and the window are ready.</summary>
        public event EventHandler TakeoffCoreInitialized;
        /// <summary>Raised first when the core builds a context menu, with where it is to appear.</summary>
        public event EventHandler<PreCreateContextMenuEventArgs> PreCreateContextMenu;
        /// <summary>Raised for each item of the context menu being built.</summary>
        public event EventHandler<CreateUIContextMenuEventArgs> CreateContextMenu;
        /// <summary>Raised when the context menu is built and is to be shown.</summary>
        public event EventHandler ShowContextMenu;
        /// <summary>Raised when the context menu is to be closed: the user acts in the viewer again.</summary>
        public event EventHandler CloseContextMenu;

        /// <summary>Raises TakeoffCoreInitialized; the instance calls it when it is given its main window.</summary>
        internal void Initialize()
        {
            if (TakeoffCoreInitialized != null)
            {
                TakeoffCoreInitialized(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Tells the core that the main window has its bars and palettes. At the first start the
        /// default layout is made; later, the bar commands follow the bars restored by the window and
        /// the palettes open at the last close are opened again. The active tool starts again, so that
        /// the contextual toolbar shows its layout.
        /// </summary>
        public void FormInitialized()
        {
            ITakeoffForm form = mInstance.TakeoffForm;
            if (form == null)
            {
                return;
            }
            if (mInstance.Settings.FirstLaunch)
            {
                GetCommandByIdentifier(ECommand.VIEWRESETLAYOUT.ToString()).Execute();
            }
            else
            {
                GetCommandByIdentifier(ECommand.VIEWTOOLS.ToString()).Checked = form.ToolPaletteVisible;
                GetCommandByIdentifier(ECommand.VIEWTOOLBAR.ToString()).Checked = form.ContextualToolbar != null && form.ContextualToolbar.Visible;
                foreach (PaletteCommand palette in Palettes)
                {
                    if (mInstance.Settings.OpenWindows.Contains(palette.Identifier))
                    {
                        palette.Execute();
                    }
                }
            }
            // The tool started with the project before the window had its contextual toolbar.
            if (Tools.ActiveTool.Length != 0)
            {
                Tools.ActivateTool(Tools.ActiveTool);
            }
        }

        /// <summary>
        /// Builds the context menu of the viewer at the screen point through the context menu
        /// events: the select and pan tools, fit to window, labels and the colour modes.
        /// </summary>
        public void ShowViewerContextMenu(System.Drawing.Point screenPoint)
        {
            if (PreCreateContextMenu != null)
            {
                PreCreateContextMenu(this, new PreCreateContextMenuEventArgs(screenPoint.X, screenPoint.Y));
            }
            ContextMenuItem colors = new ContextMenuItem("COLORS", "Colors", null, null);
            colors.SubMenus.Add(CommandItem(ECommand.VIEWCOLOR.ToString(), "Color"));
            colors.SubMenus.Add(CommandItem(ECommand.VIEWGRAYSCALE.ToString(), "Gray Scale"));
            colors.SubMenus.Add(CommandItem(ECommand.VIEWBLACKANDWHITE.ToString(), "Black and White"));
            ContextMenuItem[] items =
            {
                CommandItem("SELECT", "Select"),
                CommandItem("PAN", "Pan"),
                new ContextMenuItem("SEPARATOR", "-", null, null),
                CommandItem(ECommand.FITTOWINDOW.ToString(), "Fit to Window"),
                CommandItem(ECommand.VIEWLABELS.ToString(), "Labels"),
                colors
            };
            foreach (ContextMenuItem item in items)
            {
                if (CreateContextMenu != null)
                {
                    CreateContextMenu(this, new CreateUIContextMenuEventArgs(item));
                }
            }
            if (ShowContextMenu != null)
            {
                ShowContextMenu(this, EventArgs.Empty);
            }
        }

        private ContextMenuItem CommandItem(string identifier, string caption)
        {
            ACommand command = GetCommandByIdentifier(identifier);
            return new ContextMenuItem(identifier, caption, new ContextMenuItemState(true, command.Enabled, command.Checked), (sender, e) => command.Execute());
        }

        private void Viewer_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ShowViewerContextMenu(Viewer.PointToScreen(e.Location));
            }
            else if (CloseContextMenu != null)
            {
                CloseContextMenu(this, EventArgs.Empty);
            }
        }

        private void SearchResults_DoubleClick(object sender, EventArgs e)
        {
            SearchResult result = SearchResults.SelectedItem as SearchResult;
            if (result != null)
            {
                Selection.Select(new ITakeoffEntity[] { result.Entity });
            }
        }

        private void Documents_SectionActivated(object sender, SectionEventArgs e)
        {
            ShowSheetTitle(e.Section != null ? e.Section.Title : string.Empty);
        }

        /// <summary>A new title of the active sheet is shown where its old one was.</summary>
        private void Documents_PropertiesChanged(object sender, SectionPropertyChangedEventArgs e)
        {
            foreach (PropertyChangedData data in e.ChangedData)
            {
                if (data.Type == TakeoffDocumentProperties.DocumentTitle && data.Element == Instance.Project.DocumentManager.ActivatedSection)
                {
                    ShowSheetTitle(data.Element.Title);
                }
            }
        }

        private void ShowSheetTitle(string title)
        {
            Viewer.SheetTitle = title;
            foreach (ViewerPanel panel in new ViewerPanel[] { BookmarksPanel, LayersPanel, ModelPanel, NavigatorPanel })
            {
                panel.SheetTitle = title;
            }
        }

        /// <summary>Registers a command of the window under its identifier, replacing one of the same identifier.</summary>
        public void RegisterCommand(ACommand command)
        {
            mCommands[command.Identifier] = command;
        }

        /// <summary>The command registered under the identifier; null if there is none.</summary>
        public ACommand GetCommandByIdentifier(string identifier)
        {
            ACommand command;
            return identifier != null && mCommands.TryGetValue(identifier, out command) ? command : null;
        }

        /// <summary>
        /// Whether the Plugins folder holds components of the kind: "EXPORT" (file exporters),
        /// "SAVEPROJECTASTEMPLATE" (template exporters) or the name of a component type.
        /// </summary>
        public bool IsEnablePlugins(string kind)
        {
            TakeoffPluginComponentType type;
            if (string.Equals(kind, "EXPORT", StringComparison.OrdinalIgnoreCase))
            {
                type = TakeoffPluginComponentType.FileExporter;
            }
            else if (string.Equals(kind, "SAVEPROJECTASTEMPLATE", StringComparison.OrdinalIgnoreCase))
            {
                type = TakeoffPluginComponentType.TemplateExporter;
            }
            else if (!Enum.TryParse(kind, true, out type))
            {
                return false;
            }
            List<ITakeoffPluginComponent> components = TakeoffPluginUtilities.GetPluginComponents(type);
            return components != null && components.Count > 0;
        }
    }

    /// <summary>The settings of the user, kept while the program runs.</summary>
    public class TakeoffSettings : ITakeoffSettings
    {
        private StringCollection mRecentlyUsedFormula = new StringCollection();

        /// <summary>Creates the settings with the fonts of the rows made from the default font.</summary>
        public TakeoffSettings()
        {
            Font font = SystemFonts.DefaultFont;
            SmallFont = new Font(font.FontFamily, 7.5f);
            MediumFont = new Font(font.FontFamily, 8.25f);
            LargeFont = new Font(font.FontFamily, 10f);
            WBDisplayOptionsFontSize = "Medium";
            TLPDisplayOptionsFontSize = "Medium";
            ShowQuantityToolTips = true;
        }

        /// <summary>The view of the documents palette.</summary>
        public string HContentBrowserViewName { get; set; } = "List";
        /// <summary>The columns shown in the documents palette.</summary>
        public string HCBVisibleColumns { get; set; } = "Name,Takeoff,Legend,DateModified,Size,Scale,Units";
        /// <summary>The column the documents palette is sorted by.</summary>
        public string HCBSortedColumnName { get; set; } = "Name";
        /// <summary>Whether the documents palette is sorted in ascending order.</summary>
        public bool HCBAssending { get; set; } = true;
        /// <summary>The folder published to last.</summary>
        public string PublishToDWFPath { get; set; } = string.Empty;

        /// <summary>The row size of the takeoff list.</summary>
        public string TLPDisplayOptionsFontSize { get; set; }
        /// <summary>Whether the takeoff list shows the quantities of the row under the pointer.</summary>
        public bool ShowQuantityToolTips { get; set; }
        /// <summary>Whether the user takes part in the customer involvement program.</summary>
        public bool CustomerInvolvement { get; set; }

        /// <summary>The formulas used last in the workbook, most recent first.</summary>
        public StringCollection RecentlyUsedFormula
        {
            get { return mRecentlyUsedFormula; }
            set { mRecentlyUsedFormula = value ?? new StringCollection(); }
        }

        /// <summary>The row size of the workbook.</summary>
        public string WBDisplayOptionsFontSize { get; set; }
        /// <summary>The font of small rows.</summary>
        public Font SmallFont { get; private set; }
        /// <summary>The font of medium rows.</summary>
        public Font MediumFont { get; private set; }
        /// <summary>The font of large rows.</summary>
        public Font LargeFont { get; private set; }

        private Font mDefaultFont = SystemFonts.DefaultFont;
        private Font mMenuFont = SystemFonts.MenuFont;
        private ArrayList mRecentFileList = new ArrayList();
        private StringCollection mOpenWindows = new StringCollection();

        /// <summary>The font of the main window.</summary>
        public Font DefaultFont
        {
            get { return mDefaultFont; }
            set { mDefaultFont = value ?? SystemFonts.DefaultFont; }
        }

        /// <summary>The font of the menus and bars.</summary>
        public Font MenuFont
        {
            get { return mMenuFont; }
            set { mMenuFont = value ?? SystemFonts.MenuFont; }
        }

        /// <summary>Whether the program runs for the first time: no window was closed yet.</summary>
        public bool FirstLaunch { get; set; } = true;

        /// <summary>The number of monitors at the last start; -1 when none was recorded.</summary>
        public int LastMonitorCount { get; set; } = -1;

        /// <summary>The size of the primary screen at the last start; empty when none was recorded.</summary>
        public Size LastDisplayResolution { get; set; }

        /// <summary>Whether the main window was maximized.</summary>
        public bool MainFormMaximized { get; set; }

        /// <summary>The size of the main window when it is not maximized.</summary>
        public Size MainFormSize { get; set; } = new Size(1024, 768);

        /// <summary>The place of the main window when it is not maximized.</summary>
        public Point MainFormLocation { get; set; }

        /// <summary>The projects opened last, most recent first.</summary>
        public ArrayList RecentFileList
        {
            get { return mRecentFileList; }
            set { mRecentFileList = value ?? new ArrayList(); }
        }

        /// <summary>The identifiers of the window commands whose palettes were open when the program closed.</summary>
        public StringCollection OpenWindows
        {
            get { return mOpenWindows; }
            set { mOpenWindows = value ?? new StringCollection(); }
        }

        /// <summary>The file the settings are kept in, under the user's application data.</summary>
        public static string SettingsFilePath
        {
            get { return System.IO.Path.Combine(System.Windows.Forms.Application.LocalUserAppDataPath, "Settings.xml"); }
        }

        /// <summary>Writes the settings to their file.</summary>
        public void SaveLocalSettings()
        {
            SettingsFile.Save(this, SettingsFilePath);
        }

        /// <summary>Reads the settings written last from their file; without a file they stay as they are.</summary>
        public void LoadLocalSettings()
        {
            SettingsFile.Load(this, SettingsFilePath);
        }
    }
}
