/*
 * Builds and runs the application's main window: a Windows Forms form that hosts DevExpress menus,
 * toolbars, a dock manager and a working area, and exposes them to the rest of the program through
 * ITakeoffForm. The constructor stores the instance object, runs the initializers, applies fonts
 * and icon from its settings, and subscribes to core, project, search-box and copy events. Context
 * menus are built in three steps raised by the core: PreCreateContextMenu clears the shared strip
 * and records the mouse position, CreateContextMenu adds one item per call, and ShowContextMenu
 * pops the strip at that position. Control palettes live in one list that creation adds to and
 * removal takes from. The dock and bar layout is saved to and restored from an XML file in the
 * per-user local data folder.
 */
namespace Autodesk.Takeoff.UI.Forms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Common.Events;
    using Autodesk.Takeoff.Common.Events.Projects;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.ContentBrowser.UI;
    using Autodesk.Takeoff.Core;
    using Autodesk.Takeoff.UI.Controls;
    using Autodesk.Takeoff.UI.Hotkey;
    using Autodesk.Takeoff.UI.Properties;
    using Autodesk.Takeoff.Utilities;
    using Autodesk.Takeoff.Utilities.Controls;
    using Autodesk.Takeoff.Utilities.Parsers;
    using Autodesk.Takeoff.Utilities.Strings;
    using Autodesk.Takeoff.Workbook.Processor;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;

    #region TakeoffForm Class
    ///<summary>This is the main window of the 'Takeoff' application.</summary>
    public sealed partial class TakeoffForm : Form, ITakeoffForm
    {
        #region Private Members
        private IContainer components;
        private DevExpress.XtraBars.BarManager mBarManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar mMainMenu;
        private BindableBarSubItem mFile;
        private BindableBarButtonItem mFileNewProject;
        private BindableBarButtonItem mFileNewFromTemplate;
        private BindableBarButtonItem mFileOpen;
        private BindableBarSubItem mFileOpenRecent;
        private BindableBarButtonItem mFileClose;
        private BindableBarButtonItem mFileSaveAs;
        private BindableBarButtonItem mFileSaveTemplate;
        private BindableBarButtonItem mFileChangePassword;
        private BindableBarSubItem mFileExport;
        private BindableBarSubItem mFileImport;
        private BindableBarSubItem mFilePrint;
        private BindableBarButtonItem mFileExit;
        private BindableBarSubItem mEdit;
        private BindableBarButtonItem mEditUndo;
        private BindableBarButtonItem mEditRedo;
        private BindableBarButtonItem mEditCut;
        private BindableBarButtonItem mEditCopy;
        private BindableBarButtonItem mEditPaste;
        private BindableBarButtonItem mEditDelete;
        private BindableBarButtonItem mEditSelectAll;
        private BindableBarButtonItem mEditPreferences;
        private BindableBarSubItem mView;
        private BindableBarSubItem mDocumentView;
        private BindableBarButtonItem mViewDocumentsLargeThumb;
        private BindableBarButtonItem mViewDocumentsSmallThumb;
        private BindableBarButtonItem mViewDocumentsDetailView;
        private BindableBarButtonItem mViewDocumentsListView;
        private BindableBarSubItem mViewContentBrowser;
        private BindableBarButtonItem mWindowDocuments;
        private BindableBarButtonItem mWindowBookmarks;
        private BindableBarButtonItem mWindowWorkbook;
        private BindableBarButtonItem mWindowTakeoffList;
        private BindableBarButtonItem mWindowTemplates;
        private BindableBarButtonItem mWindowTools;
        private BindableBarButtonItem mWindowToolBar;
        private BindableBarButtonItem mViewSymbols;
        private BindableBarButtonItem mWindowSearch;
        private BindableBarButtonItem mWindowResetLayout;
        private BindableBarButtonItem mWindowProperties;
        private BindableBarButtonItem mWindowLayers;
        private BindableBarButtonItem mWindowModels;
        private BindableBarButtonItem mWindowNavigator;
        private BindableBarButtonItem mViewZoomOut;
        private BindableBarButtonItem mViewFitInWindow;
        private BindableBarSubItem mWindow;
        private BindableBarSubItem mDebugDotNet;
        private BindableBarButtonItem mDebugDotNetGarbageCollectNow;
        private BindableBarButtonItem mDebugForceUnhandledException;
        private BindableBarSubItem mDebug;
        private BindableBarSubItem mTakeoff;
        private BindableBarButtonItem mTakeoffModel;
        private BindableBarButtonItem mTakeoffSearch;
        private BindableBarButtonItem mTakeoffSelection;
        private BindableBarSubItem mSheet;
        private BindableBarButtonItem mSheetProperties;
        private BindableBarButtonItem mSheetCompare;
        private BindableBarSubItem mSheetDisplay;
        private BindableBarCheckItem mSheetDisplayAdditions;
        private BindableBarCheckItem mSheetDisplayDeletions;
        private BindableBarButtonItem mSheetDisplayOptions;
        private BindableBarButtonItem mSheetScale;
        private BindableBarButtonItem mSheetRotateRight;
        private BindableBarSubItem mReport;
        private BindableBarButtonItem mReportCustomReport;
        private BindableBarSubItem mReportComparisonReport;
        private BindableBarSubItem mHelp;
        private BindableBarButtonItem mHelpProductHelp;
        private BindableBarButtonItem mGettingStartedHelp;
        private BindableBarButtonItem mHelpUpdates;
        private BindableBarButtonItem mHelpRegister;
        private BindableBarButtonItem mHelpCIP;
        private BindableBarButtonItem mHelpAbout;
        private DevExpress.XtraBars.Bar mToolPaletteBar;
        private DevExpress.XtraBars.BarAndDockingController mBarAndDockingController;
        private DevExpress.XtraBars.BarListItem mRecentFileBarList;
        /// <summary>
        /// Starts at -1 and is handed out as is by ActiveRecentFileIndex; SetRecentFileList does
        /// not change it.
        /// </summary>
        private int mActiveRecentFileIndex = -1;
        private BindableBarButtonItem mFilePrintSheetsModels;
        private BindableBarButtonItem mFilePrintWorkbook;
        private BindableBarButtonItem mFilePrintReport;
        private BindableBarButtonItem mFileSave;
        private BarEditItem mSearchBox;
        private RepositoryItemComboBox mSearchComboBox;
        private BindableBarButtonItem mFilePublishToDWF;
        private BindableBarButtonItem mViewLabels;
        private BindableBarButtonItem mViewCountIncrement;
        private BarStaticItem mSpace;
        private BindableBarButtonItem mViewZoom;
        private BindableBarButtonItem mViewActualSize;
        private BindableBarButtonItem mSheetRotateLeft;
        private BindableBarButtonItem mViewSnapToPoint;
        private BindableBarSubItem mViewColors;
        private BindableBarButtonItem mViewColor;
        private BindableBarButtonItem mViewGrayScale;
        private BindableBarButtonItem mViewBlackAndWhite;
        private BindableBarSubItem mStandardView;
        private BindableBarCheckItem mStandardViewTop;
        private BindableBarCheckItem mStandardViewBottom;
        private BindableBarCheckItem mStandardViewFront;
        private BindableBarCheckItem mStandardViewBack;
        private BindableBarCheckItem mStandardViewLeft;
        private BindableBarCheckItem mStandardViewRight;
        private BindableBarCheckItem mStandardViewFrontBottomLeft;
        private BindableBarCheckItem mStandardViewFrontBottomRight;
        private BindableBarCheckItem mStandardViewFrontTopLeft;
        private BindableBarCheckItem mStandardViewFrontTopRight;
        private BindableBarButtonItem mZoomRect;
        private DockManager mDockManager;
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Starts false and is read and written only through the IsFileOpened property.
        /// </summary>
        private bool mIsFileOpened = false;
        private WorkingArea mWorkingArea;
        private BindableBarButtonItem mFileImportSheetsMenu;
        private BindableBarButtonItem mFileImportTemplatesMenu;
        private BindableBarButtonItem mFileExportReportMenu;
        private BindableBarButtonItem mFileExportTemplateMenu;
        private BindableBarButtonItem mFileExportWorkbookMenu;

        //Global collection of control palettes in the application
        List<IControlPalette> mControlPalettes = new List<IControlPalette>();

        //Create a command dictionary to hold all window commands (Not document window)
        Dictionary<string, ACommand> mWindowCommandDictionary = new Dictionary<string, ACommand>();

        //Create a command collection to hold all tools
        Collection<ACommand> mToolCommands = new Collection<ACommand>();

        //to map tools with buttons
        Dictionary<string, BarButtonItem> mToolButtonMap = new Dictionary<string, BarButtonItem>();

        //Contextual toolbar handler - manages enabling/disabling of toolbar buttons
        //Set to null if no toolbar is being used
        private Autodesk.Takeoff.UI.Forms.Toolbar.ToolbarHandler mContextualToolbarHandler = null;

        //form shortcut handler
        bool mbSearch = false;
        /// <summary>
        /// Screen X position recorded by TakeoffCore_PreCreateContextMenu and used by
        /// TakeoffCore_ShowContextMenu to place the popup; Y below works the same way.
        /// </summary>
        int mMouseX = 0;
        int mMouseY = 0;
        /// <summary>
        /// One strip is reused for every context menu; its items are cleared at each
        /// PreCreateContextMenu, so the menus never pile up.
        /// </summary>
        TakeoffContextMenuStrip mContextMenuStrip = new TakeoffContextMenuStrip();

        /// <summary>
        /// Reported by IsResetLayout; starts false.
        /// </summary>
        bool mbResetLayout = false;

        //the number of searches the search box keeps, and the layout identifier of Save As
        private const int MAX = 10;

        //hotkey handler
        private HotkeyManager mHotkeyManager;
        /// <summary>
        /// Reported by IsActivated; starts false.
        /// </summary>
        private bool mActivated = false;
        /// <summary>
        /// Handed out by TakeoffListPalette; starts null, so callers see null until it is assigned.
        /// </summary>
        private ITakeoffListPalette mTakeoffListPalette = null;
        private IWorkbookProcessor mWorkbookProcessor = null;

        private ContentBrowserTreeControl mHCBControl;

        private BindableBarButtonItem mToolSelect;
        private BindableBarButtonItem mToolPan;
        private GroupBarButtonItem mToolZoom;
        private GroupBarButtonItem mTool3DView;

        private PopupControlContainer mPopup3DView;
        private UIRadioButton mRadioButtonTurntable;
        private UIRadioButton mRadioButtonOrbit;

        private PopupControlContainer mPopupZoom;
        private UIRadioButton mRadioButtonZoom;
        private UIRadioButton mRadioButtonZoomRect;

        private BindableBarButtonItem mToolModelTakeoff;
        private BindableBarButtonItem mToolSearchTakeoff;
        private BindableBarButtonItem mToolSingleClickAutoTakeoff;
        private GroupBarButtonItem mToolLinearTakeoff;
        private PopupControlContainer mPopupLinearTakeoff;
        private UIRadioButton mRadioButtonPolylineLinearTakeoff;
        private UIRadioButton mRadioButtonSingleClickLinearTakeoff;
        private UIRadioButton mRadioButtonRectangleLinearTakeoff;
        private UIRadioButton mRadioButtonEllipseLinearTakeoff;

        private GroupBarButtonItem mToolAreaTakeoff;
        private PopupControlContainer mPopupAreaTakeoff;
        private UIRadioButton mRadioButtonEllipseAreaTakeoff;
        private UIRadioButton mRadioButtonRectangleAreaTakeoff;
        private UIRadioButton mRadioButtonPolylineAreaTakeoff;
        private BindableBarButtonItem mToolCountTakeoff;
        private GroupBarButtonItem mToolBackout;
        private PopupControlContainer mPopupBackout;
        private UIRadioButton mRadioButtonEllipseBackout;
        private UIRadioButton mRadioButtonRectangleBackout;
        private UIRadioButton mRadioButtonPolylineBackout;
        private UIRadioButton mRadioButtonCountBackout;

        private BindableBarButtonItem mToolText;
        private BindableBarButtonItem mToolCallout;
        private BindableBarButtonItem mToolStamp;
        private Bar mContextualToolbar;

        private BindableBarButtonItem mSheetRotate180;
        private BindableBarButtonItem mAutoPan;
        private BindableBarSubItem mRecentReports;
        private BarListItem mTemplatesBarListItem;

        private BindableBarCheckItem mSheetLegend;
        private BindableBarButtonItem mToolShape;
        private ToolTipController mToolTipController;
        #endregion

        /// <summary>
        /// Win32 call that reads a value from an INI-style file through the Unicode entry point. It
        /// writes at most nSize characters into lpReturnString and returns how many it copied, so
        /// nSize should not exceed the builder's capacity; lpDefault is copied when the key is
        /// absent.
        /// </summary>
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true,
        CharSet = CharSet.Unicode, ExactSpelling = true,
        CallingConvention = CallingConvention.StdCall)]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName,
        string lpDefault, System.Text.StringBuilder lpReturnString, int nSize, string lpFilename);

        #region OnTakeoffShutdown
        /// <summary>
        /// Public event for outside listeners that want to take part when the form closes.
        /// </summary>
        public event FormClosingEventHandler TakeoffFormClosing;

        #endregion OnTakeoffShutdown

        #region Public Methods
        /// <summary>
        /// The order of steps matters: the instance is stored first because the lines below read
        /// its TakeoffSettings and TakeoffCore, and InitializeComponent must run before anything
        /// touches mBarAndDockingController, mWorkingArea, mViewColor or the search controls, which
        /// it creates.
        /// </summary>
        public TakeoffForm(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;

            //Required for Windows Form Designer support
            InitializeComponent();

            //Initialise Debug Menu
            InitializeDebugMenu();

            //Initialise all command handlers
            InitializeCommandHandlers();

            //Initialise the ToolPalette
            InitializeToolPalette();

            InitializeLocalSettings();

            //Initialize the takeoff controls
            InitializeTakeoffControls();
            //Initialize the font
            this.Font = mTakeoffInstance.TakeoffSettings.DefaultFont;
            // Menu and toolbar items take their font from the controller's bar appearance rather
            // than from the form font set just above, so the two fonts can differ.
            mBarAndDockingController.AppearancesBar.ItemsFont = mTakeoffInstance.TakeoffSettings.MenuFont;
            //Initialize the icon for Form
            this.Icon = mTakeoffInstance.TakeoffApplication.ApplicationIcon;

            // The working area gets the form's bar and docking controller, so its bars share the
            // appearance settings made just above.
            mWorkingArea.Controller = this.mBarAndDockingController;

            // Form-level handlers for closing, resizing and moving are attached here, after the
            // controls exist.
            FormClosing += new FormClosingEventHandler(TakeoffForm_FormClosing);
            this.Resize += new EventHandler(this.TakeoffForm_Resize);
            this.Move += new EventHandler(this.TakeoffForm_Move);
            // Clicking the colour view button keeps it shown as pressed; see mViewColor_ItemClick.
            mViewColor.ItemClick += new ItemClickEventHandler(mViewColor_ItemClick);
            //Hook up event manager event
            mTakeoffInstance.TakeoffCore.TakeoffCoreInitialized += new EventHandler(TakeoffForm_TakeoffCoreInitialized);

            //Hook up event manager event
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Loading += new EventHandler<ProjectCancelEventArgs>(ProjectEventManager_Loading);
            // Loaded resets the cursor and window state that Loading changed; both must be hooked,
            // or the wait cursor would stay after a load.
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
            mTakeoffInstance.TakeoffCore.ProjectEventManager.Closed += new EventHandler<ProjectEventArgs>(ProjectEventManager_Closed);

            //context menu handling
            mTakeoffInstance.TakeoffCore.PreCreateContextMenu += new EventHandler<PreCreateContextMenuEventArgs>(TakeoffCore_PreCreateContextMenu);
            // Together with the three handlers around it this drives the context menu: one
            // PreCreate, then one CreateContextMenu call per item, then ShowContextMenu, with
            // CloseContextMenu ignored.
            mTakeoffInstance.TakeoffCore.CreateContextMenu += new EventHandler<CreateUIContextMenuEventArgs>(TakeoffCore_CreateContextMenu);
            mTakeoffInstance.TakeoffCore.ShowContextMenu += new EventHandler(TakeoffCore_ShowContextMenu);
            mTakeoffInstance.TakeoffCore.CloseContextMenu += new EventHandler(TakeoffCore_CloseContextMenu);

            // The search box value and its focus changes are tracked through these three handlers.
            mSearchBox.EditValueChanged += new EventHandler(mSearchBox_EditValueChanged);
            mSearchComboBox.Enter += new EventHandler(mSearchComboBox_Enter);
            mSearchComboBox.Leave += new EventHandler(mSearchComboBox_Leave);

            // F1 help on the form goes to the product help command; see TakeoffForm_HelpRequested.
            this.HelpRequested += new HelpEventHandler(TakeoffForm_HelpRequested);
            // Also listens for entities copied in the core's takeoff event manager.
            mTakeoffInstance.TakeoffCore.TakeoffEventManager.EntitiesCopied += new EventHandler<EntitiesCopiedEventArgs>(TakeoffEventManager_EntitiesCopied);
        }

        #endregion Public Methods

        #region ITakeOffForm Members

        /// <summary>
        /// Returns the toolbar handler typed as IContextualToolbar, so when no contextual toolbar
        /// is in use callers get null and must check for it.
        /// </summary>
        public IContextualToolbar ContextualToolbar
        {
            get
            {
                return mContextualToolbarHandler;
            }
        }

        public IWorkingArea WorkingArea
        {
            get
            {
                return mWorkingArea;
            }
        }

        public Form Form
        {
            get { return this; }
        }

        public IHotkeyManager HotkeyManager
        {
            get { return mHotkeyManager; }
        }

        #region Control Palette

        //Control Palette
        public IControlPalette CreateControlPalette(Point location, Size size, Guid ControlID)
        {
            // Each new palette docks through mDockManager and is added to mControlPalettes so
            // FindControlPalette and ControlPalettes can reach it. No check is made for an
            // existing ControlID, so a duplicate is added as a second entry and FindControlPalette
            // returns the earlier one.
            DockableControlPalette controlPalette = new DockableControlPalette(this, mDockManager, location, size, ControlID);
            mControlPalettes.Add(controlPalette);
            return controlPalette;
        }

        public IControlPalette CreateControlPalette(Guid ControlID)
        {
            // Convenience overload: places the palette at (0, 0) with a 200 by 200 size.
            return CreateControlPalette(new Point(0, 0), new Size(200, 200), ControlID);
        }

        public IControlPalette FindControlPalette(Guid ControlID)
        {
            // Each entry is cast to DockableControlPalette, which is the type CreateControlPalette
            // adds; the first palette whose ControlID matches wins, and null comes back when none
            // does or the list is empty.
            foreach (DockableControlPalette controlPalette in mControlPalettes)
            {
                if (controlPalette.ControlID == ControlID)
                {
                    return controlPalette;
                }
            }

            return null;
        }

        public void RemoveControlPaletteFromList(IControlPalette controlPalette)
        {
            if (controlPalette == null)
            {
                throw new ArgumentNullException("controlPalette");
            }

            // List.Remove uses the palette's equality and does nothing when the palette is not in
            // the list; the palette is only dropped from the registry, not closed or disposed
            // here.
            mControlPalettes.Remove(controlPalette);
        }

        public IList<IControlPalette> ControlPalettes
        {
            // Returns the live list itself, so items a caller adds or removes change the registry
            // the form searches.
            get { return mControlPalettes; }
        }
        #endregion

        #region ToolPalette
        /// <summary>
        /// Show/Hide the ToolPalette. Updates the state of the Tools menu item automatically.
        /// </summary>
        public bool ToolPaletteVisible
        {
            get { return mToolPaletteBar.Visible; }
            set
            {
                // Setting the same value again is skipped, so the bar is only touched when
                // visibility actually changes.
                if (mToolPaletteBar.Visible != value)
                {
                    mToolPaletteBar.Visible = value;
                }
            }
        }

        #endregion

        #region Recent File List
        public int ActiveRecentFileIndex
        {
            get { return mActiveRecentFileIndex; }
        }

        /// <summary>
        /// Clears the menu first, so a null list leaves the recent files menu empty rather than
        /// showing stale entries.
        /// </summary>
        public void SetRecentFileList(ArrayList fileList)
        {
            mRecentFileBarList.Strings.Clear();
            if (fileList == null)
            {
                return;
            }

            // Numbering starts at 1 and the ampersand makes the digit after it the keyboard access
            // key: the third file shows as "&3 name", pressed with 3. The tenth gets "1&0 name",
            // shown as 10 with 0 as its key; from the eleventh on the format gives "&11 name",
            // whose key is 1 again.
            Int32 index = 1;
            foreach (object file in fileList)
            {
                // Entries that are not strings reach GetFileNameForUI as null because of the as
                // cast.
                string fn = string.Empty;

                // the tenth item uses '0' as its access key
                if (index == 10)
                    fn = string.Format("1&0 {0}", FileNameParser.GetFileNameForUI(file as string));
                else
                    fn = string.Format("&{0} {1}", index, FileNameParser.GetFileNameForUI(file as string));

                mRecentFileBarList.Strings.Add(fn);

                index++;
            }
        }

        #endregion

        #region CR template list

        public int ActiveRecentReportIndex
        {
            // The index of the chosen entry in the templates list, which SetRecentReportsList
            // fills in the order of the list it is given.
            get { return mTemplatesBarListItem.ItemIndex; }
        }

        public void SetRecentReportsList(ArrayList reportsList)
        {
            // Cleared first so a null list leaves the menu empty.
            mTemplatesBarListItem.Strings.Clear();
            if (reportsList == null)
            {
                return;
            }

            // Every element is cast to TakeoffCrystalReportTemplate; an element of another type
            // throws InvalidCastException here, and only ReportName is shown.
            foreach (TakeoffCrystalReportTemplate templateReport in reportsList)
            {
                mTemplatesBarListItem.Strings.Add(templateReport.ReportName);
            }
        }

        #endregion

        public bool IsResetLayout
        {
            get { return mbResetLayout; }
        }

        public bool IsFileOpened
        {
            get { return mIsFileOpened; }
            set { mIsFileOpened = value; }
        }

        public bool IsActivated
        {
            get { return mActivated; }
        }

        #region UI layouts
        /// <summary>
        /// Auto-hidden panels are collected first and removed in a second loop, because removing
        /// them while enumerating mDockManager.Panels would change the collection during the loop.
        /// Once removed they are left out of the saved layout.
        /// </summary>
        public void SaveDockLayoutToXml()
        {
            List<DockPanel> DockPanelList = new List<DockPanel>();

            foreach (DockPanel dockPanel in mDockManager.Panels)
            {
               if (dockPanel != null )
               {
                    if (dockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
                    {
                        DockPanelList.Add(dockPanel);
                    }
                }
            }

            foreach (DockPanel dockPanel in DockPanelList)
            {
                mDockManager.RemovePanel(dockPanel);
            }

            //Use a local string to prevent from incompatible XML file from last version
            String layoutPath = Application.LocalUserAppDataPath.ToString() + "\\DockPanelLayout.XML";

            try
            {
                // The layout is written through the bar manager; an ArgumentNullException shows a
                // message naming the path, and an IOException is ignored so closing goes on
                // without a saved layout.
                mBarManager.SaveLayoutToXml(layoutPath);
            }
            catch (ArgumentNullException)
            {
                ErrMsgReporter.ShowExcliamMsgBox(layoutPath + Resources.STR_CANTFINDLAYOUTXML);
            }
            catch (IOException)
            {
                //just move on without save, that file maybe open by other process
            }
        }

        /// <summary>
        /// With bDefaultLayout set, the saved file is not read at all and ResetToDefaultLayout runs
        /// instead.
        /// </summary>
        public void RestoreLayoutFromXml(bool bDefaultLayout)
        {
            //use the Takeoff Install local settings to restore default layout
            if (bDefaultLayout)
            {
                ResetToDefaultLayout();
                return;
            }

            String layoutPath = Application.LocalUserAppDataPath.ToString() + "\\DockPanelLayout.XML";
            try
            {
                // A missing file is skipped quietly so the current layout stays; the
                // FileNotFoundException handler only covers the file vanishing between the check
                // and the read.
                if (File.Exists(layoutPath))
                {
                    mBarManager.RestoreLayoutFromXml(layoutPath);
                }
            }
            catch (FileNotFoundException)
            {
                ErrMsgReporter.ShowExcliamMsgBox(layoutPath + Resources.STR_CANTFINDLAYOUTXML);
            }

        }
        #endregion

        #region IsFirstLaunch
        public bool IsFirstLaunch()
        {
            // Taken straight from the instance settings; the form keeps no flag of its own.
            return mTakeoffInstance.TakeoffSettings.FirstLaunch;
        }
        #endregion

        public ITakeoffListPalette TakeoffListPalette
        {
            get { return mTakeoffListPalette; }
        }

        #region IWorkbookpProcessor Members

        /// <summary>
        /// Workbook Processor
        /// </summary>
        public IWorkbookProcessor WorkbookProcessor
        {
            get { return mWorkbookProcessor; }
        }

        #endregion

        #endregion ITakeoffForm Members
        #region Event Handlers
        #region TakeoffForm

        private void TakeoffForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // The product help command is looked up by its identifier string; Handled is set only
            // when it is found and run, so otherwise the default help handling continues.
            ACommand command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("HELPPRODUCT");
            if (command != null)
            {
                command.Execute();
                hlpevent.Handled = true;
            }
        }
        #endregion

        #region TakeoffCore
        /// <summary>
        /// Empty on purpose: the strip is cleared at the next PreCreateContextMenu rather than at
        /// close.
        /// </summary>
        private void TakeoffCore_CloseContextMenu(object sender, EventArgs e)
        {

        }

        private void mViewColor_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Forces the button into its pressed state after each click, so clicking it again does
            // not release it.
            mViewColor.Down = true;

        }

        private void TakeoffCore_ShowContextMenu(object sender, EventArgs e)
        {
            // Only shows when the create step added at least one item, so a menu whose items were
            // all hidden does not pop up empty. The stored position is treated as screen
            // coordinates.
            if (mContextMenuStrip.Items.Count > 0)
            {
                mContextMenuStrip.Show(new System.Drawing.Point(mMouseX, mMouseY));
            }
        }

        private void TakeoffCore_CreateContextMenu(object sender, CreateUIContextMenuEventArgs e)
        {
            // Called once per item. An item whose State is null counts as visible and keeps the
            // new menu item's default enabled and unchecked state; an item with State.Visible
            // false is skipped entirely.
            if (e.Item.State != null && !e.Item.State.Visible)
            {
                return;
            }

            string text = e.Item.Caption;

            // A caption of "-" is the separator marker: a separator is added and nothing else
            // about the item is used.
            if (text == "-")
            {
                mContextMenuStrip.AddSeparator();
                return;
            }

            ToolStripMenuItem item = mContextMenuStrip.AddMenuItem(text, null);

            if (e.Item.State != null)
            {
                item.Enabled = e.Item.State.Enabled;
                item.Checked = e.Item.State.Checked;
            }

            if (e.Item.OnClick != null)
            {
                // The item's own handler is attached directly, so the click runs in the caller's
                // code.
                item.Click += e.Item.OnClick;
            }

            if (e.Item.SubMenus.Count > 0)
            {
                // Only one level of sub-items is built; CreateSubContextMenu does not look at
                // their SubMenus.
                CreateSubContextMenu(item, e.Item.SubMenus);
            }
        }

        private void CreateSubContextMenu(ToolStripMenuItem item, IList<ContextMenuItem> subContextItems)
        {
            // Unlike the top-level item, each sub-item's State is read without a null check, so
            // every sub-item needs a State. The item is created under its Name and then its text
            // is replaced by Caption.
            foreach (ContextMenuItem subContextItem in subContextItems)
            {
                ToolStripMenuItem subItem = mContextMenuStrip.AddMenuItem(item.DropDownItems, subContextItem.Name, subContextItem.OnClick);
                subItem.Enabled = subContextItem.State.Enabled;
                subItem.Checked = subContextItem.State.Checked;
                subItem.Text = subContextItem.Caption; //set after state.
            }
        }

        private void TakeoffCore_PreCreateContextMenu(object sender, PreCreateContextMenuEventArgs e)
        {
            // Starts a new menu: old items are dropped and the position for the later Show is
            // stored.
            mContextMenuStrip.Items.Clear();
            mMouseX = e.MouseX;
            mMouseY = e.MouseY;
        }
        #endregion

        #region TakeoffProjectEventManager
        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            // Undoes the wait cursor set by ProjectEventManager_Loading, and brings a minimized
            // window back to normal so the loaded project can be seen.
            this.Cursor = Cursors.Default;

            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }

            // After a failed load the search box becomes read-only; a successful load makes it
            // editable again.
            mSearchComboBox.ReadOnly = e.Failed;
        }

        private void ProjectEventManager_Loading(object sender, ProjectCancelEventArgs e)
        {
            // Only changes the cursor; the cancel arguments are left untouched, so loading is
            // never cancelled here.
            this.Cursor = Cursors.WaitCursor;
        }

        #endregion ProjectEventManager

        #endregion Event Handlers
    }
    #endregion
}
