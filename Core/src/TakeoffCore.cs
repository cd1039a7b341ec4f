using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Plugin;
using Autodesk.Takeoff.Plugin.Helpers;

namespace Autodesk.Takeoff.Core
{
    /// <summary>
    /// The core of the program: its event managers, the selection, the commands manager with the core's
    /// commands, and the commands that the window registers.
    /// </summary>
    public class TakeoffCore : ITakeoffCore
    {
        private readonly Dictionary<string, ACommand> mCommands = new Dictionary<string, ACommand>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> mSheetsToVisit = new HashSet<string>();
        private readonly CompositeViewer mViewer = new CompositeViewer();

        internal TakeoffCore(TakeoffInstance instance)
        {
            Instance = instance;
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
            CCPProcessor = new MarkupCCPProcessor(Events);
            DbHelper = new TakeoffEntityDbHelper();
            Events.OnEntityDeleted += (sender, e) => Selection.Forget(e.DeletedEntities);
            BookmarksControl = new ViewerPanel("Bookmarks");
            LayersControl = new ViewerPanel("Layers");
            ModelControl = new ViewerPanel("Model");
            NavigatorControl = new ViewerPanel("Navigator");
            SearchControl = new ViewerPanel("Search");
            CustomScaleTool = new CustomScaleTool(mViewer);
            Comparisons = new CompareProcessor(instance);
            Legends = new SheetLegendProcessor(Events);
            DocumentCommands.Register(this, instance);
            Documents.SectionActivated += (sender, e) => mViewer.Text = e.Section.Title;
            Projects.Closed += (sender, e) =>
            {
                mSheetsToVisit.Clear();
                mViewer.Text = string.Empty;
            };
        }

        internal TakeoffInstance Instance { get; private set; }
        internal CompareProcessor Comparisons { get; private set; }
        internal SheetLegendProcessor Legends { get; private set; }

        /// <summary>The running program.</summary>
        public ITakeoffInstance TakeoffInstance { get { return Instance; } }
        /// <summary>The drawing viewer.</summary>
        public Control ViewerControl { get { return mViewer; } }
        /// <summary>The bookmarks panel of the viewer.</summary>
        public Control BookmarksControl { get; private set; }
        /// <summary>The layers panel of the viewer.</summary>
        public Control LayersControl { get; private set; }
        /// <summary>The model panel of the viewer.</summary>
        public Control ModelControl { get; private set; }
        /// <summary>The navigator panel of the viewer.</summary>
        public Control NavigatorControl { get; private set; }
        /// <summary>The search panel of the viewer.</summary>
        public Control SearchControl { get; private set; }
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
                mViewer.CurrentViewerTool = tool;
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

        /// <summary>Copies and clears the takeoff entities on the clipboard.</summary>
        public IMarkupCCPProcessor MarkupCCPProcessor { get { return CCPProcessor; } }
        /// <summary>Reads the drawing properties of objects.</summary>
        public ITakeoffEntityDbHelper TakeoffEntityDbHelper { get { return DbHelper; } }

        internal MarkupCCPProcessor CCPProcessor { get; private set; }
        internal TakeoffEntityDbHelper DbHelper { get; private set; }

        /// <summary>Runs an undoable command that a part made and keeps it on the undo stack.</summary>
        public void OnCommandEvent(object command)
        {
            Commands.Execute((UndoableCommand)command);
        }

        /// <summary>Raised by FormInitialized, when the core and the main window are ready.</summary>
        public event EventHandler TakeoffCoreInitialized;

        /// <summary>Tells the core that the main window is ready; raises TakeoffCoreInitialized.</summary>
        public void FormInitialized()
        {
            if (TakeoffCoreInitialized != null)
            {
                TakeoffCoreInitialized(this, EventArgs.Empty);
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

        /// <summary>The row size of the takeoff list.</summary>
        public string TLPDisplayOptionsFontSize { get; set; }
        /// <summary>Whether the takeoff list shows the quantities of the row under the pointer.</summary>
        public bool ShowQuantityToolTips { get; set; }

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
    }
}
