namespace Autodesk.Takeoff.UI.Forms
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraBars;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;

    using Autodesk.Takeoff.UI.Controls;
    using Autodesk.Takeoff.Common;

	public sealed partial class TakeoffForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TakeoffForm));
            this.mBarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.mMainMenu = new DevExpress.XtraBars.Bar();
            this.mFile = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mFileNewProject = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileOpen = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileOpenRecent = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mRecentFileBarList = new DevExpress.XtraBars.BarListItem();
            this.mFileClose = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();

            this.mFileSave = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileSaveAs = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileChangePassword = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFilePublishToDWF = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileImport = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mFileImportSheetsMenu = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileImportTemplatesMenu = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileExport = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mFileExportReportMenu = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileExportTemplateMenu = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileExportWorkbookMenu = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFilePrint = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mFilePrintSheetsModels = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFilePrintWorkbook = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFilePrintReport = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileExit = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEdit = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mEditUndo = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEditRedo = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEditCut = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEditCopy = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEditPaste = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEditDelete = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEditSelectAll = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mEditPreferences = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();

            this.mView = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mViewLabels = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewColors = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mViewColor = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewGrayScale = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewBlackAndWhite = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mStandardView = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mStandardViewFront = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewBack = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewLeft = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewRight = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewTop = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewBottom = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewFrontBottomLeft = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewFrontBottomRight = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewFrontTopLeft = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mStandardViewFrontTopRight = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mViewFitInWindow = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();

            this.mTakeoff = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mViewSnapToPoint = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mAutoPan = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mTakeoffModel = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mTakeoffSearch = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mTakeoffSelection = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSheet = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mSheetRotateRight = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSheetRotateLeft = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSheetRotate180 = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSheetCompare = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSheetDisplay = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mSheetDisplayAdditions = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mSheetDisplayDeletions = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mSheetDisplayOptions = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSheetLegend = new Autodesk.Takeoff.UI.Controls.BindableBarCheckItem();
            this.mSheetScale = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSheetProperties = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mReport = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mRecentReports = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mTemplatesBarListItem = new DevExpress.XtraBars.BarListItem();
            this.mReportCustomReport = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindow = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mWindowDocuments = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowTools = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowToolBar = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowTakeoffList = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowWorkbook = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowNavigator = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowProperties = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowBookmarks = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowLayers = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowModels = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowSearch = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mWindowResetLayout = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mDebug = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mDebugDotNet = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mDebugDotNetGarbageCollectNow = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mDebugForceUnhandledException = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mHelp = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mHelpProductHelp = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mGettingStartedHelp = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mHelpCIP = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mHelpAbout = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();

            this.mSearchBox = new DevExpress.XtraBars.BarEditItem();
            this.mSearchComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.mToolPaletteBar = new DevExpress.XtraBars.Bar();
            this.mToolSelect = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolPan = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolZoom = new Autodesk.Takeoff.UI.Controls.GroupBarButtonItem();
            this.mPopupZoom = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.mRadioButtonZoomRect = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonZoom = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mTool3DView = new Autodesk.Takeoff.UI.Controls.GroupBarButtonItem();
            this.mPopup3DView = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.mRadioButtonOrbit = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonTurntable = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mToolModelTakeoff = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolSearchTakeoff = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolSingleClickAutoTakeoff = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolLinearTakeoff = new Autodesk.Takeoff.UI.Controls.GroupBarButtonItem();
            this.mPopupLinearTakeoff = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.mRadioButtonEllipseLinearTakeoff = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonRectangleLinearTakeoff = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonPolylineLinearTakeoff = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonSingleClickLinearTakeoff = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mToolAreaTakeoff = new Autodesk.Takeoff.UI.Controls.GroupBarButtonItem();
            this.mPopupAreaTakeoff = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.mRadioButtonEllipseAreaTakeoff = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonRectangleAreaTakeoff = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonPolylineAreaTakeoff = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mToolCountTakeoff = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolBackout = new Autodesk.Takeoff.UI.Controls.GroupBarButtonItem();
            this.mPopupBackout = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.mRadioButtonCountBackout = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonEllipseBackout = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonRectangleBackout = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mRadioButtonPolylineBackout = new Autodesk.Takeoff.UI.Controls.UIRadioButton();
            this.mToolShape = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolText = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolCallout = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolStamp = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mContextualToolbar = new DevExpress.XtraBars.Bar();
            this.mBarAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.mDockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.mFileNewFromTemplate = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mFileSaveTemplate = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mDocumentView = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mViewDocumentsLargeThumb = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewDocumentsSmallThumb = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewDocumentsListView = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewDocumentsDetailView = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewContentBrowser = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mWindowTemplates = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewSymbols = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewZoom = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewZoomOut = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewActualSize = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mReportComparisonReport = new Autodesk.Takeoff.UI.Controls.BindableBarSubItem();
            this.mHelpUpdates = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mHelpRegister = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mViewCountIncrement = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mSpace = new DevExpress.XtraBars.BarStaticItem();
            this.mZoomRect = new Autodesk.Takeoff.UI.Controls.BindableBarButtonItem();
            this.mToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.mWorkingArea = new Autodesk.Takeoff.UI.Controls.WorkingArea();
            ((System.ComponentModel.ISupportInitialize)(this.mBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSearchComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupZoom)).BeginInit();
            this.mPopupZoom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopup3DView)).BeginInit();
            this.mPopup3DView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupLinearTakeoff)).BeginInit();
            this.mPopupLinearTakeoff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupAreaTakeoff)).BeginInit();
            this.mPopupAreaTakeoff.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupBackout)).BeginInit();
            this.mPopupBackout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBarAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDockManager)).BeginInit();
            this.SuspendLayout();
            // 
            // mBarManager
            // 
            this.mBarManager.AllowCustomization = false;
            this.mBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.mMainMenu,
            this.mToolPaletteBar,
            this.mContextualToolbar});
            this.mBarManager.Controller = this.mBarAndDockingController;
            this.mBarManager.DockControls.Add(this.barDockControlTop);
            this.mBarManager.DockControls.Add(this.barDockControlBottom);
            this.mBarManager.DockControls.Add(this.barDockControlLeft);
            this.mBarManager.DockControls.Add(this.barDockControlRight);
            this.mBarManager.DockManager = this.mDockManager;
            this.mBarManager.Form = this;
            this.mBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mFile,
            this.mFileNewProject,
            this.mFileNewFromTemplate,
            this.mFileOpen,
            this.mFileOpenRecent,
            this.mFileClose,
            this.mFileSaveAs,
            this.mFileSaveTemplate,
            this.mFileChangePassword,
            this.mFileExport,
            this.mFileImport,
            this.mFilePrint,
            this.mFileExit,
            this.mEdit,
            this.mEditUndo,
            this.mEditRedo,
            this.mEditCut,
            this.mEditCopy,
            this.mEditPaste,
            this.mEditDelete,
            this.mEditSelectAll,
            this.mEditPreferences,
            this.mView,
            this.mDocumentView,
            this.mViewDocumentsLargeThumb,
            this.mViewDocumentsSmallThumb,
            this.mViewDocumentsDetailView,
            this.mViewDocumentsListView,
            this.mViewContentBrowser,
            this.mWindowDocuments,
            this.mWindowBookmarks,
            this.mWindowWorkbook,
            this.mWindowTakeoffList,
            this.mWindowTemplates,
            this.mWindowTools,
            this.mWindowToolBar,
            this.mViewSymbols,
            this.mWindowSearch,
            this.mWindowResetLayout,
            this.mWindowProperties,
            this.mWindowLayers,
            this.mWindowModels,
            this.mWindowNavigator,
            this.mViewZoom,
            this.mViewZoomOut,
            this.mViewFitInWindow,
            this.mViewActualSize,
            this.mWindow,
            this.mTakeoff,
            this.mTakeoffModel,
            this.mTakeoffSearch,
            this.mTakeoffSelection,
            this.mSheet,
            this.mSheetProperties,
            this.mSheetCompare,
            this.mSheetDisplay,
            this.mSheetDisplayAdditions,
            this.mSheetDisplayDeletions,
            this.mSheetDisplayOptions,
            this.mSheetScale,
            this.mSheetRotateRight,
            this.mReport,
            this.mReportCustomReport,
            this.mReportComparisonReport,
            this.mDebug,
            this.mDebugDotNet,
            this.mDebugDotNetGarbageCollectNow,
            this.mDebugForceUnhandledException,
            this.mHelp,
            this.mHelpProductHelp,
            this.mGettingStartedHelp,
            this.mHelpUpdates,
            this.mHelpRegister,
            this.mHelpCIP,
            this.mHelpAbout,
            this.mRecentFileBarList,
            this.mFilePrintSheetsModels,
            this.mFilePrintWorkbook,
            this.mFilePrintReport,
            this.mFileSave,
            this.mSearchBox,
            this.mFilePublishToDWF,
            this.mViewLabels,
            this.mViewCountIncrement,
            this.mSpace,
            this.mSheetRotateLeft,
            this.mViewSnapToPoint,
            this.mViewColors,
            this.mViewColor,
            this.mViewGrayScale,
            this.mViewBlackAndWhite,
            this.mStandardView,
            this.mStandardViewTop,
            this.mStandardViewBottom,
            this.mStandardViewFront,
            this.mStandardViewBack,
            this.mStandardViewLeft,
            this.mStandardViewRight,
            this.mStandardViewFrontBottomLeft,
            this.mStandardViewFrontBottomRight,
            this.mStandardViewFrontTopLeft,
            this.mStandardViewFrontTopRight,
            this.mZoomRect,
            this.mFileImportSheetsMenu,
            this.mFileImportTemplatesMenu,
            this.mFileExportReportMenu,
            this.mFileExportTemplateMenu,
            this.mFileExportWorkbookMenu,
            this.mToolSelect,
            this.mToolPan,
            this.mToolZoom,
            this.mTool3DView,
            this.mToolModelTakeoff,
            this.mToolSearchTakeoff,
            this.mToolSingleClickAutoTakeoff,
            this.mToolLinearTakeoff,
            this.mToolAreaTakeoff,
            this.mToolCountTakeoff,
            this.mToolBackout,
            this.mToolShape,
            this.mToolText,
            this.mToolCallout,
            this.mToolStamp,
            this.mSheetRotate180,
            this.mAutoPan,
            this.mRecentReports,
            this.mTemplatesBarListItem,
            this.mSheetLegend});
            this.mBarManager.MainMenu = this.mMainMenu;
            this.mBarManager.MaxItemId = 501;
            this.mBarManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.mSearchComboBox});
            this.mBarManager.ShowFullMenus = true;
            // 
            // mMainMenu
            // 
            this.mMainMenu.BarName = "Main Menu";
            this.mMainMenu.DockCol = 0;
            this.mMainMenu.DockRow = 0;
            this.mMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.mMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEdit),
            new DevExpress.XtraBars.LinkPersistInfo(this.mView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mTakeoff),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheet),
            new DevExpress.XtraBars.LinkPersistInfo(this.mReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindow),
            new DevExpress.XtraBars.LinkPersistInfo(this.mDebug),
            new DevExpress.XtraBars.LinkPersistInfo(this.mHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSearchBox)});
            this.mMainMenu.OptionsBar.AllowQuickCustomization = false;
            this.mMainMenu.OptionsBar.DisableClose = true;
            this.mMainMenu.OptionsBar.DisableCustomization = true;
            this.mMainMenu.OptionsBar.DrawDragBorder = false;
            this.mMainMenu.OptionsBar.MultiLine = true;
            this.mMainMenu.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.mMainMenu, "mMainMenu");
            // 
            // mFile
            // 
            resources.ApplyResources(this.mFile, "mFile");
            this.mFile.Id = 0;
            this.mFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileNewProject),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileOpenRecent),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileClose),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileSave, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileSaveAs),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileChangePassword, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFilePublishToDWF, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileExport),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFilePrint, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileExit, true)});
            this.mFile.Name = "mFile";
            // 
            // mFileNewProject
            // 
            resources.ApplyResources(this.mFileNewProject, "mFileNewProject");
            this.mFileNewProject.Id = 4;
            this.mFileNewProject.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control);
            this.mFileNewProject.Name = "mFileNewProject";
            // 
            // mFileOpen
            // 
            resources.ApplyResources(this.mFileOpen, "mFileOpen");
            this.mFileOpen.Id = 6;
            this.mFileOpen.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control);
            this.mFileOpen.Name = "mFileOpen";
            // 
            // mFileOpenRecent
            // 
            resources.ApplyResources(this.mFileOpenRecent, "mFileOpenRecent");
            this.mFileOpenRecent.Id = 8;
            this.mFileOpenRecent.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mRecentFileBarList)});
            this.mFileOpenRecent.Name = "mFileOpenRecent";
            // 
            // mRecentFileBarList
            // 
            this.mRecentFileBarList.Id = 95;
            this.mRecentFileBarList.Name = "mRecentFileBarList";
            // 
            // mFileClose
            // 
            resources.ApplyResources(this.mFileClose, "mFileClose");
            this.mFileClose.Id = 9;
            this.mFileClose.Name = "mFileClose";
            // 
            // mFileSave
            // 
            resources.ApplyResources(this.mFileSave, "mFileSave");
            this.mFileSave.Id = 99;
            this.mFileSave.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control);
            this.mFileSave.Name = "mFileSave";
            // 
            // mFileSaveAs
            // 
            resources.ApplyResources(this.mFileSaveAs, "mFileSaveAs");
            this.mFileSaveAs.Id = MAX;
            this.mFileSaveAs.Name = "mFileSaveAs";
            // 
            // mFileChangePassword
            // 
            resources.ApplyResources(this.mFileChangePassword, "mFileChangePassword");
            this.mFileChangePassword.Id = 13;
            this.mFileChangePassword.Name = "mFileChangePassword";
            // 
            // mFilePublishToDWF
            // 
            resources.ApplyResources(this.mFilePublishToDWF, "mFilePublishToDWF");
            this.mFilePublishToDWF.Id = 103;
            this.mFilePublishToDWF.Name = "mFilePublishToDWF";
            // 
            // mFileImport
            // 
            resources.ApplyResources(this.mFileImport, "mFileImport");
            this.mFileImport.Id = 15;
            this.mFileImport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileImportSheetsMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileImportTemplatesMenu)});
            this.mFileImport.Name = "mFileImport";
            // 
            // mFileImportSheetsMenu
            // 
            resources.ApplyResources(this.mFileImportSheetsMenu, "mFileImportSheetsMenu");
            this.mFileImportSheetsMenu.Id = 125;
            this.mFileImportSheetsMenu.Name = "mFileImportSheetsMenu";
            // 
            // mFileImportTemplatesMenu
            // 
            resources.ApplyResources(this.mFileImportTemplatesMenu, "mFileImportTemplatesMenu");
            this.mFileImportTemplatesMenu.Id = 126;
            this.mFileImportTemplatesMenu.Name = "mFileImportTemplatesMenu";
            // 
            // mFileExport
            // 
            resources.ApplyResources(this.mFileExport, "mFileExport");
            this.mFileExport.Id = 14;
            this.mFileExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileExportReportMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileExportTemplateMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFileExportWorkbookMenu)});
            this.mFileExport.Name = "mFileExport";
            this.mFileExport.Popup += new System.EventHandler(this.mFileExport_Popup);
            // 
            // mFileExportReportMenu
            // 
            resources.ApplyResources(this.mFileExportReportMenu, "mFileExportReportMenu");
            this.mFileExportReportMenu.Id = 127;
            this.mFileExportReportMenu.Name = "mFileExportReportMenu";
            // 
            // mFileExportTemplateMenu
            // 
            resources.ApplyResources(this.mFileExportTemplateMenu, "mFileExportTemplateMenu");
            this.mFileExportTemplateMenu.Id = 128;
            this.mFileExportTemplateMenu.Name = "mFileExportTemplateMenu";
            // 
            // mFileExportWorkbookMenu
            // 
            resources.ApplyResources(this.mFileExportWorkbookMenu, "mFileExportWorkbookMenu");
            this.mFileExportWorkbookMenu.Id = 129;
            this.mFileExportWorkbookMenu.Name = "mFileExportWorkbookMenu";
            // 
            // mFilePrint
            // 
            resources.ApplyResources(this.mFilePrint, "mFilePrint");
            this.mFilePrint.Id = 16;
            this.mFilePrint.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mFilePrintSheetsModels),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFilePrintWorkbook),
            new DevExpress.XtraBars.LinkPersistInfo(this.mFilePrintReport)});
            this.mFilePrint.Name = "mFilePrint";
            // 
            // mFilePrintSheetsModels
            // 
            resources.ApplyResources(this.mFilePrintSheetsModels, "mFilePrintSheetsModels");
            this.mFilePrintSheetsModels.Id = 96;
            this.mFilePrintSheetsModels.Name = "mFilePrintSheetsModels";
            // 
            // mFilePrintWorkbook
            // 
            resources.ApplyResources(this.mFilePrintWorkbook, "mFilePrintWorkbook");
            this.mFilePrintWorkbook.Id = 97;
            this.mFilePrintWorkbook.Name = "mFilePrintWorkbook";
            // 
            // mFilePrintReport
            // 
            resources.ApplyResources(this.mFilePrintReport, "mFilePrintReport");
            this.mFilePrintReport.Id = 98;
            this.mFilePrintReport.Name = "mFilePrintReport";
            // 
            // mFileExit
            // 
            resources.ApplyResources(this.mFileExit, "mFileExit");
            this.mFileExit.Id = 18;
            this.mFileExit.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt);
            this.mFileExit.Name = "mFileExit";
            // 
            // mEdit
            // 
            resources.ApplyResources(this.mEdit, "mEdit");
            this.mEdit.Id = 19;
            this.mEdit.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditUndo),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditRedo),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditCut, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditPaste),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditSelectAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mEditPreferences, true)});
            this.mEdit.Name = "mEdit";
            // 
            // mEditUndo
            // 
            resources.ApplyResources(this.mEditUndo, "mEditUndo");
            this.mEditUndo.Id = 20;
            this.mEditUndo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control);
            this.mEditUndo.Name = "mEditUndo";
            // 
            // mEditRedo
            // 
            resources.ApplyResources(this.mEditRedo, "mEditRedo");
            this.mEditRedo.Id = 21;
            this.mEditRedo.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control);
            this.mEditRedo.Name = "mEditRedo";
            // 
            // mEditCut
            // 
            resources.ApplyResources(this.mEditCut, "mEditCut");
            this.mEditCut.Id = 22;
            this.mEditCut.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control);
            this.mEditCut.Name = "mEditCut";
            // 
            // mEditCopy
            // 
            resources.ApplyResources(this.mEditCopy, "mEditCopy");
            this.mEditCopy.Id = 23;
            this.mEditCopy.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control);
            this.mEditCopy.Name = "mEditCopy";
            // 
            // mEditPaste
            // 
            resources.ApplyResources(this.mEditPaste, "mEditPaste");
            this.mEditPaste.Id = 24;
            this.mEditPaste.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control);
            this.mEditPaste.Name = "mEditPaste";
            // 
            // mEditDelete
            // 
            resources.ApplyResources(this.mEditDelete, "mEditDelete");
            this.mEditDelete.Id = 25;
            this.mEditDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.mEditDelete.Name = "mEditDelete";
            // 
            // mEditSelectAll
            // 
            resources.ApplyResources(this.mEditSelectAll, "mEditSelectAll");
            this.mEditSelectAll.Id = 26;
            this.mEditSelectAll.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control);
            this.mEditSelectAll.Name = "mEditSelectAll";
            // 
            // mEditPreferences
            // 
            resources.ApplyResources(this.mEditPreferences, "mEditPreferences");
            this.mEditPreferences.Id = 27;
            this.mEditPreferences.Name = "mEditPreferences";
            // 
            // mView
            // 
            resources.ApplyResources(this.mView, "mView");
            this.mView.Id = 28;
            this.mView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewLabels),
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewColors),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewFitInWindow, true)});
            this.mView.Name = "mView";
            // 
            // mViewLabels
            // 
            resources.ApplyResources(this.mViewLabels, "mViewLabels");
            this.mViewLabels.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewLabels.Id = 113;
            this.mViewLabels.Name = "mViewLabels";
            // 
            // mViewColors
            // 
            resources.ApplyResources(this.mViewColors, "mViewColors");
            this.mViewColors.Id = 150;
            this.mViewColors.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewColor),
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewGrayScale),
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewBlackAndWhite)});
            this.mViewColors.Name = "mViewColors";
            // 
            // mViewColor
            // 
            resources.ApplyResources(this.mViewColor, "mViewColor");
            this.mViewColor.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewColor.Id = 151;
            this.mViewColor.Name = "mViewColor";
            // 
            // mViewGrayScale
            // 
            resources.ApplyResources(this.mViewGrayScale, "mViewGrayScale");
            this.mViewGrayScale.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewGrayScale.Id = 152;
            this.mViewGrayScale.Name = "mViewGrayScale";
            // 
            // mViewBlackAndWhite
            // 
            resources.ApplyResources(this.mViewBlackAndWhite, "mViewBlackAndWhite");
            this.mViewBlackAndWhite.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewBlackAndWhite.Id = 153;
            this.mViewBlackAndWhite.Name = "mViewBlackAndWhite";
            // 
            // mStandardView
            // 
            resources.ApplyResources(this.mStandardView, "mStandardView");
            this.mStandardView.Id = 130;
            this.mStandardView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewFront, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewBack),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewTop),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewBottom),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewFrontBottomLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewFrontBottomRight),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewFrontTopLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.mStandardViewFrontTopRight)});
            this.mStandardView.Name = "mStandardView";
            // 
            // mStandardViewFront
            // 
            resources.ApplyResources(this.mStandardViewFront, "mStandardViewFront");
            this.mStandardViewFront.GroupIndex = 1;
            this.mStandardViewFront.Id = 131;
            this.mStandardViewFront.Name = "mStandardViewFront";
            // 
            // mStandardViewBack
            // 
            resources.ApplyResources(this.mStandardViewBack, "mStandardViewBack");
            this.mStandardViewBack.GroupIndex = 1;
            this.mStandardViewBack.Id = 132;
            this.mStandardViewBack.Name = "mStandardViewBack";
            // 
            // mStandardViewLeft
            // 
            resources.ApplyResources(this.mStandardViewLeft, "mStandardViewLeft");
            this.mStandardViewLeft.GroupIndex = 1;
            this.mStandardViewLeft.Id = 133;
            this.mStandardViewLeft.Name = "mStandardViewLeft";
            // 
            // mStandardViewRight
            // 
            resources.ApplyResources(this.mStandardViewRight, "mStandardViewRight");
            this.mStandardViewRight.GroupIndex = 1;
            this.mStandardViewRight.Id = 134;
            this.mStandardViewRight.Name = "mStandardViewRight";
            // 
            // mStandardViewTop
            // 
            resources.ApplyResources(this.mStandardViewTop, "mStandardViewTop");
            this.mStandardViewTop.GroupIndex = 1;
            this.mStandardViewTop.Id = 135;
            this.mStandardViewTop.Name = "mStandardViewTop";
            // 
            // mStandardViewBottom
            // 
            resources.ApplyResources(this.mStandardViewBottom, "mStandardViewBottom");
            this.mStandardViewBottom.GroupIndex = 1;
            this.mStandardViewBottom.Id = 136;
            this.mStandardViewBottom.Name = "mStandardViewBottom";
            // 
            // mStandardViewFrontBottomLeft
            // 
            resources.ApplyResources(this.mStandardViewFrontBottomLeft, "mStandardViewFrontBottomLeft");
            this.mStandardViewFrontBottomLeft.GroupIndex = 1;
            this.mStandardViewFrontBottomLeft.Id = 137;
            this.mStandardViewFrontBottomLeft.Name = "mStandardViewFrontBottomLeft";
            // 
            // mStandardViewFrontBottomRight
            // 
            resources.ApplyResources(this.mStandardViewFrontBottomRight, "mStandardViewFrontBottomRight");
            this.mStandardViewFrontBottomRight.GroupIndex = 1;
            this.mStandardViewFrontBottomRight.Id = 138;
            this.mStandardViewFrontBottomRight.Name = "mStandardViewFrontBottomRight";
            // 
            // mStandardViewFrontTopLeft
            // 
            resources.ApplyResources(this.mStandardViewFrontTopLeft, "mStandardViewFrontTopLeft");
            this.mStandardViewFrontTopLeft.GroupIndex = 1;
            this.mStandardViewFrontTopLeft.Id = 139;
            this.mStandardViewFrontTopLeft.Name = "mStandardViewFrontTopLeft";
            // 
            // mStandardViewFrontTopRight
            // 
            resources.ApplyResources(this.mStandardViewFrontTopRight, "mStandardViewFrontTopRight");
            this.mStandardViewFrontTopRight.GroupIndex = 1;
            this.mStandardViewFrontTopRight.Id = 140;
            this.mStandardViewFrontTopRight.Name = "mStandardViewFrontTopRight";
            // 
            // mViewFitInWindow
            // 
            resources.ApplyResources(this.mViewFitInWindow, "mViewFitInWindow");
            this.mViewFitInWindow.Enabled = false;
            this.mViewFitInWindow.Id = 52;
            this.mViewFitInWindow.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control);
            this.mViewFitInWindow.Name = "mViewFitInWindow";
            // 
            // mTakeoff
            // 
            resources.ApplyResources(this.mTakeoff, "mTakeoff");
            this.mTakeoff.Id = 100;
            this.mTakeoff.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewSnapToPoint),
            new DevExpress.XtraBars.LinkPersistInfo(this.mAutoPan, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mTakeoffModel, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mTakeoffSearch),
            new DevExpress.XtraBars.LinkPersistInfo(this.mTakeoffSelection)});
            this.mTakeoff.Name = "mTakeoff";
            // 
            // mViewSnapToPoint
            // 
            resources.ApplyResources(this.mViewSnapToPoint, "mViewSnapToPoint");
            this.mViewSnapToPoint.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewSnapToPoint.Enabled = false;
            this.mViewSnapToPoint.Id = 122;
            this.mViewSnapToPoint.Name = "mViewSnapToPoint";
            // 
            // mAutoPan
            // 
            resources.ApplyResources(this.mAutoPan, "mAutoPan");
            this.mAutoPan.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mAutoPan.Id = 143;
            this.mAutoPan.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.P | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
            this.mAutoPan.Name = "mAutoPan";
            // 
            // mTakeoffModel
            // 
            resources.ApplyResources(this.mTakeoffModel, "mTakeoffModel");
            this.mTakeoffModel.Id = 101;
            this.mTakeoffModel.Name = "mTakeoffModel";
            // 
            // mTakeoffSearch
            // 
            resources.ApplyResources(this.mTakeoffSearch, "mTakeoffSearch");
            this.mTakeoffSearch.Id = 104;
            this.mTakeoffSearch.Name = "mTakeoffSearch";
            // 
            // mTakeoffSelection
            // 
            resources.ApplyResources(this.mTakeoffSelection, "mTakeoffSelection");
            this.mTakeoffSelection.Id = 105;
            this.mTakeoffSelection.Name = "mTakeoffSelection";
            // 
            // mSheet
            // 
            resources.ApplyResources(this.mSheet, "mSheet");
            this.mSheet.Id = 56;
            this.mSheet.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetRotateRight, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetRotateLeft),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetRotate180),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetCompare, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetDisplay),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetLegend, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetScale),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetProperties, true)});
            this.mSheet.Name = "mSheet";
            // 
            // mSheetRotateRight
            // 
            resources.ApplyResources(this.mSheetRotateRight, "mSheetRotateRight");
            this.mSheetRotateRight.Id = 60;
            this.mSheetRotateRight.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control);
            this.mSheetRotateRight.Name = "mSheetRotateRight";
            // 
            // mSheetRotateLeft
            // 
            resources.ApplyResources(this.mSheetRotateLeft, "mSheetRotateLeft");
            this.mSheetRotateLeft.Enabled = false;
            this.mSheetRotateLeft.Id = 121;
            this.mSheetRotateLeft.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control);
            this.mSheetRotateLeft.Name = "mSheetRotateLeft";
            // 
            // mSheetRotate180
            // 
            resources.ApplyResources(this.mSheetRotate180, "mSheetRotate180");
            this.mSheetRotate180.Id = 145;
            this.mSheetRotate180.Name = "mSheetRotate180";
            // 
            // mSheetCompare
            // 
            resources.ApplyResources(this.mSheetCompare, "mSheetCompare");
            this.mSheetCompare.Id = 200;
            this.mSheetCompare.Name = "mSheetCompare";
            // 
            // mSheetDisplay
            // 
            resources.ApplyResources(this.mSheetDisplay, "mSheetDisplay");
            this.mSheetDisplay.Id = 201;
            this.mSheetDisplay.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetDisplayAdditions),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetDisplayDeletions),
            new DevExpress.XtraBars.LinkPersistInfo(this.mSheetDisplayOptions)});
            this.mSheetDisplay.Name = "mSheetDisplay";
            // 
            // mSheetDisplayAdditions
            // 
            resources.ApplyResources(this.mSheetDisplayAdditions, "mSheetDisplayAdditions");
            this.mSheetDisplayAdditions.Id = 202;
            this.mSheetDisplayAdditions.Name = "mSheetDisplayAdditions";
            // 
            // mSheetDisplayDeletions
            // 
            resources.ApplyResources(this.mSheetDisplayDeletions, "mSheetDisplayDeletions");
            this.mSheetDisplayDeletions.Id = 203;
            this.mSheetDisplayDeletions.Name = "mSheetDisplayDeletions";
            // 
            // mSheetDisplayOptions
            // 
            resources.ApplyResources(this.mSheetDisplayOptions, "mSheetDisplayOptions");
            this.mSheetDisplayOptions.Id = 204;
            this.mSheetDisplayOptions.Name = "mSheetDisplayOptions";
            // 
            // mSheetLegend
            // 
            resources.ApplyResources(this.mSheetLegend, "mSheetLegend");
            this.mSheetLegend.Id = 300;
            this.mSheetLegend.Name = "mSheetLegend";
            // 
            // mSheetScale
            // 
            resources.ApplyResources(this.mSheetScale, "mSheetScale");
            this.mSheetScale.Id = 58;
            this.mSheetScale.Name = "mSheetScale";
            // 
            // mSheetProperties
            // 
            resources.ApplyResources(this.mSheetProperties, "mSheetProperties");
            this.mSheetProperties.Id = 57;
            this.mSheetProperties.Name = "mSheetProperties";
            // 
            // mReport
            // 
            resources.ApplyResources(this.mReport, "mReport");
            this.mReport.Id = 63;
            this.mReport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mRecentReports),
            new DevExpress.XtraBars.LinkPersistInfo(this.mReportCustomReport, true)});
            this.mReport.Name = "mReport";
            // 
            // mRecentReports
            // 
            resources.ApplyResources(this.mRecentReports, "mRecentReports");
            this.mRecentReports.Id = 67;
            this.mRecentReports.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mTemplatesBarListItem)});
            this.mRecentReports.Name = "mRecentReports";
            // 
            // mTemplatesBarListItem
            // 
            this.mTemplatesBarListItem.Id = 68;
            this.mTemplatesBarListItem.Name = "mTemplatesBarListItem";
            // 
            // mReportCustomReport
            // 
            resources.ApplyResources(this.mReportCustomReport, "mReportCustomReport");
            this.mReportCustomReport.Id = 64;
            this.mReportCustomReport.Name = "mReportCustomReport";
            // 
            // mWindow
            // 
            resources.ApplyResources(this.mWindow, "mWindow");
            this.mWindow.Id = 120;
            this.mWindow.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowDocuments),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowTools),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowToolBar),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowTakeoffList),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowWorkbook),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowNavigator),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowBookmarks),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowLayers),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowModels),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowSearch),
            new DevExpress.XtraBars.LinkPersistInfo(this.mWindowResetLayout, true)});
            this.mWindow.Name = "mWindow";
            // 
            // mWindowDocuments
            // 
            resources.ApplyResources(this.mWindowDocuments, "mWindowDocuments");
            this.mWindowDocuments.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowDocuments.Id = 38;
            this.mWindowDocuments.Name = "mWindowDocuments";
            // 
            // mWindowTools
            // 
            resources.ApplyResources(this.mWindowTools, "mWindowTools");
            this.mWindowTools.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowTools.Id = 42;
            this.mWindowTools.Name = "mWindowTools";
            // 
            // mWindowToolBar
            // 
            resources.ApplyResources(this.mWindowToolBar, "mWindowToolBar");
            this.mWindowToolBar.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowToolBar.Id = 141;
            this.mWindowToolBar.Name = "mWindowToolBar";
            // 
            // mWindowTakeoffList
            // 
            resources.ApplyResources(this.mWindowTakeoffList, "mWindowTakeoffList");
            this.mWindowTakeoffList.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowTakeoffList.Id = 41;
            this.mWindowTakeoffList.Name = "mWindowTakeoffList";
            // 
            // mWindowWorkbook
            // 
            resources.ApplyResources(this.mWindowWorkbook, "mWindowWorkbook");
            this.mWindowWorkbook.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowWorkbook.Id = 40;
            this.mWindowWorkbook.Name = "mWindowWorkbook";
            // 
            // mWindowNavigator
            // 
            resources.ApplyResources(this.mWindowNavigator, "mWindowNavigator");
            this.mWindowNavigator.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowNavigator.Id = 49;
            this.mWindowNavigator.Name = "mWindowNavigator";
            // 
            // mWindowProperties
            // 
            resources.ApplyResources(this.mWindowProperties, "mWindowProperties");
            this.mWindowProperties.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowProperties.Id = 45;
            this.mWindowProperties.Name = "mWindowProperties";
            // 
            // mWindowBookmarks
            // 
            resources.ApplyResources(this.mWindowBookmarks, "mWindowBookmarks");
            this.mWindowBookmarks.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowBookmarks.Id = 39;
            this.mWindowBookmarks.Name = "mWindowBookmarks";
            // 
            // mWindowLayers
            // 
            resources.ApplyResources(this.mWindowLayers, "mWindowLayers");
            this.mWindowLayers.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowLayers.Id = 46;
            this.mWindowLayers.Name = "mWindowLayers";
            // 
            // mWindowModels
            // 
            resources.ApplyResources(this.mWindowModels, "mWindowModels");
            this.mWindowModels.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowModels.Id = 48;
            this.mWindowModels.Name = "mWindowModels";
            // 
            // mWindowSearch
            // 
            resources.ApplyResources(this.mWindowSearch, "mWindowSearch");
            this.mWindowSearch.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowSearch.Id = 44;
            this.mWindowSearch.Name = "mWindowSearch";
            // 
            // mWindowResetLayout
            // 
            resources.ApplyResources(this.mWindowResetLayout, "mWindowResetLayout");
            this.mWindowResetLayout.Id = 404;
            this.mWindowResetLayout.Name = "mWindowResetLayout";
            // 
            // mDebug
            // 
            resources.ApplyResources(this.mDebug, "mDebug");
            this.mDebug.Id = 154;
            this.mDebug.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mDebugDotNet),
            new DevExpress.XtraBars.LinkPersistInfo(this.mDebugForceUnhandledException)});
            this.mDebug.Name = "mDebug";
            // 
            // mDebugDotNet
            // 
            resources.ApplyResources(this.mDebugDotNet, "mDebugDotNet");
            this.mDebugDotNet.Id = 156;
            this.mDebugDotNet.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mDebugDotNetGarbageCollectNow)});
            this.mDebugDotNet.Name = "mDebugDotNet";
            // 
            // mDebugDotNetGarbageCollectNow
            // 
            resources.ApplyResources(this.mDebugDotNetGarbageCollectNow, "mDebugDotNetGarbageCollectNow");
            this.mDebugDotNetGarbageCollectNow.Id = 157;
            this.mDebugDotNetGarbageCollectNow.Name = "mDebugDotNetGarbageCollectNow";
            // 
            // mDebugForceUnhandledException
            // 
            resources.ApplyResources(this.mDebugForceUnhandledException, "mDebugForceUnhandledException");
            this.mDebugForceUnhandledException.Id = 158;
            this.mDebugForceUnhandledException.Name = "mDebugForceUnhandledException";
            // 
            // mHelp
            // 
            resources.ApplyResources(this.mHelp, "mHelp");
            this.mHelp.Id = 71;
            this.mHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mHelpProductHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.mGettingStartedHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.mHelpCIP, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mHelpAbout, true)});
            this.mHelp.Name = "mHelp";
            // 
            // mHelpProductHelp
            // 
            resources.ApplyResources(this.mHelpProductHelp, "mHelpProductHelp");
            this.mHelpProductHelp.Id = 72;
            this.mHelpProductHelp.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.mHelpProductHelp.Name = "mHelpProductHelp";
            // 
            // mGettingStartedHelp
            // 
            resources.ApplyResources(this.mGettingStartedHelp, "mGettingStartedHelp");
            this.mGettingStartedHelp.Id = 73;
            this.mGettingStartedHelp.Name = "mGettingStartedHelp";
            // 
            // mHelpCIP
            // 
            resources.ApplyResources(this.mHelpCIP, "mHelpCIP");
            this.mHelpCIP.Id = 75;
            this.mHelpCIP.Name = "mHelpCIP";
            // 
            // mHelpAbout
            // 
            resources.ApplyResources(this.mHelpAbout, "mHelpAbout");
            this.mHelpAbout.Id = 76;
            this.mHelpAbout.Name = "mHelpAbout";
            // 
            // mSearchBox
            // 
            this.mSearchBox.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.mSearchBox.AutoFillWidth = true;
            this.mSearchBox.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            resources.ApplyResources(this.mSearchBox, "mSearchBox");
            this.mSearchBox.Edit = this.mSearchComboBox;
            this.mSearchBox.Enabled = false;
            this.mSearchBox.Id = 102;
            this.mSearchBox.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Control))));
            this.mSearchBox.Name = "mSearchBox";
            this.mSearchBox.Width = 150;
            // 
            // mSearchComboBox
            // 
            resources.ApplyResources(this.mSearchComboBox, "mSearchComboBox");
            this.mSearchComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(unchecked((DevExpress.XtraEditors.Controls.ButtonPredefines)(-5)))});
            this.mSearchComboBox.Name = "mSearchComboBox";
            this.mSearchComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(mSearchComboBox_KeyDown);
            // 
            // mToolPaletteBar
            // 
            this.mToolPaletteBar.BarName = "Toolbar";
            this.mToolPaletteBar.DockCol = 0;
            this.mToolPaletteBar.DockRow = 1;
            this.mToolPaletteBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.mToolPaletteBar.FloatLocation = new System.Drawing.Point(38, 148);
            this.mToolPaletteBar.FloatSize = new System.Drawing.Size(46, 22);
            this.mToolPaletteBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolSelect),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolPan),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolZoom),
            new DevExpress.XtraBars.LinkPersistInfo(this.mTool3DView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolModelTakeoff, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolSearchTakeoff),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolSingleClickAutoTakeoff),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolLinearTakeoff, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolAreaTakeoff),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolCountTakeoff),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolBackout),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolShape, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolText),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolCallout),
            new DevExpress.XtraBars.LinkPersistInfo(this.mToolStamp)});
            this.mToolPaletteBar.OptionsBar.DisableClose = true;
            this.mToolPaletteBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.mToolPaletteBar, "mToolPaletteBar");
            this.mToolPaletteBar.Visible = false;
            // 
            // mToolSelect
            // 
            resources.ApplyResources(this.mToolSelect, "mToolSelect");
            this.mToolSelect.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolSelect.Enabled = false;
            this.mToolSelect.Glyph = global::Autodesk.Takeoff.UI.Properties.Resources.Select;
            this.mToolSelect.Id = 109;
            this.mToolSelect.Name = "mToolSelect";
            // 
            // mToolPan
            // 
            resources.ApplyResources(this.mToolPan, "mToolPan");
            this.mToolPan.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolPan.Enabled = false;
            this.mToolPan.Glyph = Autodesk.Takeoff.UI.Properties.Resources.Pan;
            this.mToolPan.Id = 110;
            this.mToolPan.Name = "mToolPan";
            // 
            // mToolZoom
            // 
            resources.ApplyResources(this.mToolZoom, "mToolZoom");
            this.mToolZoom.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.mToolZoom.CurrentItem = null;
            this.mToolZoom.DropDownControl = this.mPopupZoom;
            this.mToolZoom.Enabled = false;
            this.mToolZoom.Glyph = Autodesk.Takeoff.UI.Properties.Resources.Zoom;
            this.mToolZoom.Id = 111;
            this.mToolZoom.Name = "mToolZoom";
            // 
            // mPopupZoom
            // 
            this.mPopupZoom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mPopupZoom.Controls.Add(this.mRadioButtonZoomRect);
            this.mPopupZoom.Controls.Add(this.mRadioButtonZoom);
            resources.ApplyResources(this.mPopupZoom, "mPopupZoom");
            this.mPopupZoom.Name = "mPopupZoom";
            this.mToolTipController.SetSuperTip(this.mPopupZoom, null);
            // 
            // mRadioButtonZoomRect
            // 
            resources.ApplyResources(this.mRadioButtonZoomRect, "mRadioButtonZoomRect");
            this.mRadioButtonZoomRect.Image = global::Autodesk.Takeoff.UI.Properties.Resources.ZoomRect;
            this.mRadioButtonZoomRect.Name = "mRadioButtonZoomRect";
            this.mToolTipController.SetSuperTip(this.mRadioButtonZoomRect, null);
            this.mRadioButtonZoomRect.TabStop = true;
            this.mRadioButtonZoomRect.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonZoom
            // 
            resources.ApplyResources(this.mRadioButtonZoom, "mRadioButtonZoom");
            this.mRadioButtonZoom.Checked = true;
            this.mRadioButtonZoom.Image = Autodesk.Takeoff.UI.Properties.Resources.Zoom;
            this.mRadioButtonZoom.Name = "mRadioButtonZoom";
            this.mToolTipController.SetSuperTip(this.mRadioButtonZoom, null);
            this.mRadioButtonZoom.TabStop = true;
            this.mRadioButtonZoom.UseVisualStyleBackColor = true;
            // 
            // mTool3DView
            // 
            resources.ApplyResources(this.mTool3DView, "mTool3DView");
            this.mTool3DView.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.mTool3DView.CurrentItem = null;
            this.mTool3DView.DropDownControl = this.mPopup3DView;
            this.mTool3DView.Enabled = false;
            this.mTool3DView.Glyph = ((System.Drawing.Image)(resources.GetObject("mTool3DView.Glyph")));
            this.mTool3DView.Id = 112;
            this.mTool3DView.Name = "mTool3DView";
            // 
            // mPopup3DView
            // 
            this.mPopup3DView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mPopup3DView.Controls.Add(this.mRadioButtonOrbit);
            this.mPopup3DView.Controls.Add(this.mRadioButtonTurntable);
            resources.ApplyResources(this.mPopup3DView, "mPopup3DView");
            this.mPopup3DView.Manager = this.mBarManager;
            this.mPopup3DView.Name = "mPopup3DView";
            this.mToolTipController.SetSuperTip(this.mPopup3DView, null);
            // 
            // mRadioButtonOrbit
            // 
            resources.ApplyResources(this.mRadioButtonOrbit, "mRadioButtonOrbit");
            this.mRadioButtonOrbit.Image = Autodesk.Takeoff.UI.Properties.Resources.Orbit;
            this.mRadioButtonOrbit.Name = "mRadioButtonOrbit";
            this.mToolTipController.SetSuperTip(this.mRadioButtonOrbit, null);
            this.mRadioButtonOrbit.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonTurntable
            // 
            resources.ApplyResources(this.mRadioButtonTurntable, "mRadioButtonTurntable");
            this.mRadioButtonTurntable.Checked = true;
            this.mRadioButtonTurntable.Name = "mRadioButtonTurntable";
            this.mToolTipController.SetSuperTip(this.mRadioButtonTurntable, null);
            this.mRadioButtonTurntable.TabStop = true;
            this.mRadioButtonTurntable.UseVisualStyleBackColor = true;
            // 
            // mToolModelTakeoff
            // 
            resources.ApplyResources(this.mToolModelTakeoff, "mToolModelTakeoff");
            this.mToolModelTakeoff.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolModelTakeoff.Enabled = false;
            this.mToolModelTakeoff.Glyph = Autodesk.Takeoff.UI.Properties.Resources.ModelTakeoff;
            this.mToolModelTakeoff.Id = 160;
            this.mToolModelTakeoff.Name = "mToolModelTakeoff";
            // 
            // mToolSearchTakeoff
            // 
            resources.ApplyResources(this.mToolSearchTakeoff, "mToolSearchTakeoff");
            this.mToolSearchTakeoff.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolSearchTakeoff.Enabled = false;
            this.mToolSearchTakeoff.Glyph = Autodesk.Takeoff.UI.Properties.Resources.SearchTakeoff;
            this.mToolSearchTakeoff.Id = 161;
            this.mToolSearchTakeoff.Name = "mToolSearchTakeoff";
            // 
            // mToolSingleClickAutoTakeoff
            // 
            resources.ApplyResources(this.mToolSingleClickAutoTakeoff, "mToolSingleClickAutoTakeoff");
            this.mToolSingleClickAutoTakeoff.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolSingleClickAutoTakeoff.Enabled = false;
            this.mToolSingleClickAutoTakeoff.Glyph = Autodesk.Takeoff.UI.Properties.Resources.OneClickAutoTakeoff;
            this.mToolSingleClickAutoTakeoff.Id = 116;
            this.mToolSingleClickAutoTakeoff.Name = "mToolSingleClickAutoTakeoff";
            // 
            // mToolLinearTakeoff
            // 
            resources.ApplyResources(this.mToolLinearTakeoff, "mToolLinearTakeoff");
            this.mToolLinearTakeoff.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.mToolLinearTakeoff.CurrentItem = null;
            this.mToolLinearTakeoff.DropDownControl = this.mPopupLinearTakeoff;
            this.mToolLinearTakeoff.Enabled = false;
            this.mToolLinearTakeoff.Glyph = Autodesk.Takeoff.UI.Properties.Resources.OneClickLinearTakeoff;
            this.mToolLinearTakeoff.Id = 117;
            this.mToolLinearTakeoff.Name = "mToolLinearTakeoff";
            // 
            // mPopupLinearTakeoff
            // 
            this.mPopupLinearTakeoff.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mPopupLinearTakeoff.Controls.Add(this.mRadioButtonEllipseLinearTakeoff);
            this.mPopupLinearTakeoff.Controls.Add(this.mRadioButtonRectangleLinearTakeoff);
            this.mPopupLinearTakeoff.Controls.Add(this.mRadioButtonPolylineLinearTakeoff);
            this.mPopupLinearTakeoff.Controls.Add(this.mRadioButtonSingleClickLinearTakeoff);
            resources.ApplyResources(this.mPopupLinearTakeoff, "mPopupLinearTakeoff");
            this.mPopupLinearTakeoff.Manager = this.mBarManager;
            this.mPopupLinearTakeoff.Name = "mPopupLinearTakeoff";
            this.mToolTipController.SetSuperTip(this.mPopupLinearTakeoff, null);
            // 
            // mRadioButtonEllipseLinearTakeoff
            // 
            resources.ApplyResources(this.mRadioButtonEllipseLinearTakeoff, "mRadioButtonEllipseLinearTakeoff");
            this.mRadioButtonEllipseLinearTakeoff.Image = global::Autodesk.Takeoff.UI.Properties.Resources.EllipseLinearTakeoff;
            this.mRadioButtonEllipseLinearTakeoff.Name = "mRadioButtonEllipseLinearTakeoff";
            this.mToolTipController.SetSuperTip(this.mRadioButtonEllipseLinearTakeoff, null);
            this.mRadioButtonEllipseLinearTakeoff.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonRectangleLinearTakeoff
            // 
            resources.ApplyResources(this.mRadioButtonRectangleLinearTakeoff, "mRadioButtonRectangleLinearTakeoff");
            this.mRadioButtonRectangleLinearTakeoff.Image = Autodesk.Takeoff.UI.Properties.Resources.RectangleLinearTakeoff;
            this.mRadioButtonRectangleLinearTakeoff.Name = "mRadioButtonRectangleLinearTakeoff";
            this.mToolTipController.SetSuperTip(this.mRadioButtonRectangleLinearTakeoff, null);
            this.mRadioButtonRectangleLinearTakeoff.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonPolylineLinearTakeoff
            // 
            resources.ApplyResources(this.mRadioButtonPolylineLinearTakeoff, "mRadioButtonPolylineLinearTakeoff");
            this.mRadioButtonPolylineLinearTakeoff.Image = Autodesk.Takeoff.UI.Properties.Resources.PolylineLinearTakeoff;
            this.mRadioButtonPolylineLinearTakeoff.Name = "mRadioButtonPolylineLinearTakeoff";
            this.mToolTipController.SetSuperTip(this.mRadioButtonPolylineLinearTakeoff, null);
            this.mRadioButtonPolylineLinearTakeoff.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonSingleClickLinearTakeoff
            // 
            resources.ApplyResources(this.mRadioButtonSingleClickLinearTakeoff, "mRadioButtonSingleClickLinearTakeoff");
            this.mRadioButtonSingleClickLinearTakeoff.Checked = true;
            this.mRadioButtonSingleClickLinearTakeoff.Image = Autodesk.Takeoff.UI.Properties.Resources.OneClickLinearTakeoff;
            this.mRadioButtonSingleClickLinearTakeoff.Name = "mRadioButtonSingleClickLinearTakeoff";
            this.mToolTipController.SetSuperTip(this.mRadioButtonSingleClickLinearTakeoff, null);
            this.mRadioButtonSingleClickLinearTakeoff.TabStop = true;
            this.mRadioButtonSingleClickLinearTakeoff.UseVisualStyleBackColor = true;
            // 
            // mToolAreaTakeoff
            // 
            resources.ApplyResources(this.mToolAreaTakeoff, "mToolAreaTakeoff");
            this.mToolAreaTakeoff.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.mToolAreaTakeoff.CurrentItem = null;
            this.mToolAreaTakeoff.DropDownControl = this.mPopupAreaTakeoff;
            this.mToolAreaTakeoff.Enabled = false;
            this.mToolAreaTakeoff.Glyph = Autodesk.Takeoff.UI.Properties.Resources.PolylineAreaTakeoff;
            this.mToolAreaTakeoff.Id = 118;
            this.mToolAreaTakeoff.Name = "mToolAreaTakeoff";
            // 
            // mPopupAreaTakeoff
            // 
            this.mPopupAreaTakeoff.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mPopupAreaTakeoff.Controls.Add(this.mRadioButtonEllipseAreaTakeoff);
            this.mPopupAreaTakeoff.Controls.Add(this.mRadioButtonRectangleAreaTakeoff);
            this.mPopupAreaTakeoff.Controls.Add(this.mRadioButtonPolylineAreaTakeoff);
            resources.ApplyResources(this.mPopupAreaTakeoff, "mPopupAreaTakeoff");
            this.mPopupAreaTakeoff.Manager = this.mBarManager;
            this.mPopupAreaTakeoff.Name = "mPopupAreaTakeoff";
            this.mToolTipController.SetSuperTip(this.mPopupAreaTakeoff, null);
            // 
            // mRadioButtonEllipseAreaTakeoff
            // 
            resources.ApplyResources(this.mRadioButtonEllipseAreaTakeoff, "mRadioButtonEllipseAreaTakeoff");
            this.mRadioButtonEllipseAreaTakeoff.Image = Autodesk.Takeoff.UI.Properties.Resources.EllipseAreaTakeoff;
            this.mRadioButtonEllipseAreaTakeoff.Name = "mRadioButtonEllipseAreaTakeoff";
            this.mToolTipController.SetSuperTip(this.mRadioButtonEllipseAreaTakeoff, null);
            this.mRadioButtonEllipseAreaTakeoff.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonRectangleAreaTakeoff
            // 
            resources.ApplyResources(this.mRadioButtonRectangleAreaTakeoff, "mRadioButtonRectangleAreaTakeoff");
            this.mRadioButtonRectangleAreaTakeoff.Image = Autodesk.Takeoff.UI.Properties.Resources.RectangleAreaTakeoff;
            this.mRadioButtonRectangleAreaTakeoff.Name = "mRadioButtonRectangleAreaTakeoff";
            this.mToolTipController.SetSuperTip(this.mRadioButtonRectangleAreaTakeoff, null);
            this.mRadioButtonRectangleAreaTakeoff.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonPolylineAreaTakeoff
            // 
            resources.ApplyResources(this.mRadioButtonPolylineAreaTakeoff, "mRadioButtonPolylineAreaTakeoff");
            this.mRadioButtonPolylineAreaTakeoff.Checked = true;
            this.mRadioButtonPolylineAreaTakeoff.Image = Autodesk.Takeoff.UI.Properties.Resources.PolylineAreaTakeoff;
            this.mRadioButtonPolylineAreaTakeoff.Name = "mRadioButtonPolylineAreaTakeoff";
            this.mToolTipController.SetSuperTip(this.mRadioButtonPolylineAreaTakeoff, null);
            this.mRadioButtonPolylineAreaTakeoff.TabStop = true;
            this.mRadioButtonPolylineAreaTakeoff.UseVisualStyleBackColor = true;
            // 
            // mToolCountTakeoff
            // 
            resources.ApplyResources(this.mToolCountTakeoff, "mToolCountTakeoff");
            this.mToolCountTakeoff.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolCountTakeoff.Enabled = false;
            this.mToolCountTakeoff.Glyph = Autodesk.Takeoff.UI.Properties.Resources.CountTakeoff;
            this.mToolCountTakeoff.Id = 119;
            this.mToolCountTakeoff.Name = "mToolCountTakeoff";
            // 
            // mToolBackout
            // 
            resources.ApplyResources(this.mToolBackout, "mToolBackout");
            this.mToolBackout.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.mToolBackout.CurrentItem = null;
            this.mToolBackout.DropDownControl = this.mPopupBackout;
            this.mToolBackout.Enabled = false;
            this.mToolBackout.Glyph = Autodesk.Takeoff.UI.Properties.Resources.PolylineBackout;
            this.mToolBackout.Id = 162;
            this.mToolBackout.Name = "mToolBackout";
            // 
            // mPopupBackout
            // 
            this.mPopupBackout.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mPopupBackout.Controls.Add(this.mRadioButtonCountBackout);
            this.mPopupBackout.Controls.Add(this.mRadioButtonEllipseBackout);
            this.mPopupBackout.Controls.Add(this.mRadioButtonRectangleBackout);
            this.mPopupBackout.Controls.Add(this.mRadioButtonPolylineBackout);
            resources.ApplyResources(this.mPopupBackout, "mPopupBackout");
            this.mPopupBackout.Manager = this.mBarManager;
            this.mPopupBackout.Name = "mPopupBackout";
            this.mToolTipController.SetSuperTip(this.mPopupBackout, null);
            // 
            // mRadioButtonCountBackout
            // 
            resources.ApplyResources(this.mRadioButtonCountBackout, "mRadioButtonCountBackout");
            this.mRadioButtonCountBackout.Image = Autodesk.Takeoff.UI.Properties.Resources.CountBackout;
            this.mRadioButtonCountBackout.Name = "mRadioButtonCountBackout";
            this.mToolTipController.SetSuperTip(this.mRadioButtonCountBackout, null);
            this.mRadioButtonCountBackout.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonEllipseBackout
            // 
            resources.ApplyResources(this.mRadioButtonEllipseBackout, "mRadioButtonEllipseBackout");
            this.mRadioButtonEllipseBackout.Image = Autodesk.Takeoff.UI.Properties.Resources.EllipseBackout;
            this.mRadioButtonEllipseBackout.Name = "mRadioButtonEllipseBackout";
            this.mToolTipController.SetSuperTip(this.mRadioButtonEllipseBackout, null);
            this.mRadioButtonEllipseBackout.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonRectangleBackout
            // 
            resources.ApplyResources(this.mRadioButtonRectangleBackout, "mRadioButtonRectangleBackout");
            this.mRadioButtonRectangleBackout.Image = Autodesk.Takeoff.UI.Properties.Resources.RectangleBackout;
            this.mRadioButtonRectangleBackout.Name = "mRadioButtonRectangleBackout";
            this.mToolTipController.SetSuperTip(this.mRadioButtonRectangleBackout, null);
            this.mRadioButtonRectangleBackout.UseVisualStyleBackColor = true;
            // 
            // mRadioButtonPolylineBackout
            // 
            resources.ApplyResources(this.mRadioButtonPolylineBackout, "mRadioButtonPolylineBackout");
            this.mRadioButtonPolylineBackout.Checked = true;
            this.mRadioButtonPolylineBackout.Image = Autodesk.Takeoff.UI.Properties.Resources.PolylineBackout;
            this.mRadioButtonPolylineBackout.Name = "mRadioButtonPolylineBackout";
            this.mToolTipController.SetSuperTip(this.mRadioButtonPolylineBackout, null);
            this.mRadioButtonPolylineBackout.TabStop = true;
            this.mRadioButtonPolylineBackout.UseVisualStyleBackColor = true;
            // 
            // mToolShape
            // 
            resources.ApplyResources(this.mToolShape, "mToolShape");
            this.mToolShape.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolShape.Enabled = false;
            this.mToolShape.Glyph = ((System.Drawing.Image)(resources.GetObject("mToolShape.Glyph")));
            this.mToolShape.Id = 163;
            this.mToolShape.Name = "mToolShape";
            // 
            // mToolText
            // 
            resources.ApplyResources(this.mToolText, "mToolText");
            this.mToolText.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolText.Enabled = false;
            this.mToolText.Glyph = Autodesk.Takeoff.UI.Properties.Resources.Text;
            this.mToolText.Id = 164;
            this.mToolText.Name = "mToolText";
            // 
            // mToolCallout
            // 
            resources.ApplyResources(this.mToolCallout, "mToolCallout");
            this.mToolCallout.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolCallout.Enabled = false;
            this.mToolCallout.Glyph = Autodesk.Takeoff.UI.Properties.Resources.Callout4;
            this.mToolCallout.Id = 123;
            this.mToolCallout.Name = "mToolCallout";
            // 
            // mToolStamp
            // 
            resources.ApplyResources(this.mToolStamp, "mToolStamp");
            this.mToolStamp.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mToolStamp.Enabled = false;
            this.mToolStamp.Glyph = Autodesk.Takeoff.UI.Properties.Resources.Approved;
            this.mToolStamp.Id = 165;
            this.mToolStamp.Name = "mToolStamp";
            // 
            // mContextualToolbar
            // 
            this.mContextualToolbar.BarName = "Contextual Toolbar";
            this.mContextualToolbar.CanDockStyle = ((DevExpress.XtraBars.BarCanDockStyle)(((DevExpress.XtraBars.BarCanDockStyle.Floating | DevExpress.XtraBars.BarCanDockStyle.Top) 
            | DevExpress.XtraBars.BarCanDockStyle.Bottom)));
            this.mContextualToolbar.DockCol = 0;
            this.mContextualToolbar.DockRow = 2;
            this.mContextualToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.mContextualToolbar.OptionsBar.AllowQuickCustomization = false;
            this.mContextualToolbar.OptionsBar.DisableClose = true;
            this.mContextualToolbar.OptionsBar.DisableCustomization = true;
            this.mContextualToolbar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.mContextualToolbar, "mContextualToolbar");
            this.mContextualToolbar.Visible = false;
            // 
            // mBarAndDockingController
            // 
            this.mBarAndDockingController.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.mBarAndDockingController.LookAndFeel.UseWindowsXPTheme = true;
            this.mBarAndDockingController.PaintStyleName = "WindowsXP";
            // 
            // barDockControlTop
            // 
            this.mToolTipController.SetSuperTip(this.barDockControlTop, null);
            // 
            // barDockControlBottom
            // 
            this.mToolTipController.SetSuperTip(this.barDockControlBottom, null);
            // 
            // barDockControlLeft
            // 
            this.mToolTipController.SetSuperTip(this.barDockControlLeft, null);
            // 
            // barDockControlRight
            // 
            this.mToolTipController.SetSuperTip(this.barDockControlRight, null);
            // 
            // mDockManager
            // 
            this.mDockManager.Controller = this.mBarAndDockingController;
            this.mDockManager.Form = this;
            this.mDockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // mFileNewFromTemplate
            // 
            resources.ApplyResources(this.mFileNewFromTemplate, "mFileNewFromTemplate");
            this.mFileNewFromTemplate.Id = 5;
            this.mFileNewFromTemplate.Name = "mFileNewFromTemplate";
            // 
            // mFileSaveTemplate
            // 
            resources.ApplyResources(this.mFileSaveTemplate, "mFileSaveTemplate");
            this.mFileSaveTemplate.Id = 12;
            this.mFileSaveTemplate.Name = "mFileSaveTemplate";
            // 
            // mDocumentView
            // 
            resources.ApplyResources(this.mDocumentView, "mDocumentView");
            this.mDocumentView.Id = 29;
            this.mDocumentView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewDocumentsLargeThumb),
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewDocumentsSmallThumb),
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewDocumentsListView),
            new DevExpress.XtraBars.LinkPersistInfo(this.mViewDocumentsDetailView)});
            this.mDocumentView.Name = "mDocumentView";
            // 
            // mViewDocumentsLargeThumb
            // 
            resources.ApplyResources(this.mViewDocumentsLargeThumb, "mViewDocumentsLargeThumb");
            this.mViewDocumentsLargeThumb.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewDocumentsLargeThumb.Id = 30;
            this.mViewDocumentsLargeThumb.Name = "mViewDocumentsLargeThumb";
            // 
            // mViewDocumentsSmallThumb
            // 
            resources.ApplyResources(this.mViewDocumentsSmallThumb, "mViewDocumentsSmallThumb");
            this.mViewDocumentsSmallThumb.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewDocumentsSmallThumb.Id = 31;
            this.mViewDocumentsSmallThumb.Name = "mViewDocumentsSmallThumb";
            // 
            // mViewDocumentsListView
            // 
            resources.ApplyResources(this.mViewDocumentsListView, "mViewDocumentsListView");
            this.mViewDocumentsListView.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewDocumentsListView.Id = 33;
            this.mViewDocumentsListView.Name = "mViewDocumentsListView";
            // 
            // mViewDocumentsDetailView
            // 
            resources.ApplyResources(this.mViewDocumentsDetailView, "mViewDocumentsDetailView");
            this.mViewDocumentsDetailView.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewDocumentsDetailView.Id = 32;
            this.mViewDocumentsDetailView.Name = "mViewDocumentsDetailView";
            this.mViewDocumentsDetailView.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // mViewContentBrowser
            // 
            resources.ApplyResources(this.mViewContentBrowser, "mViewContentBrowser");
            this.mViewContentBrowser.Id = 37;
            this.mViewContentBrowser.Name = "mViewContentBrowser";
            // 
            // mWindowTemplates
            // 
            resources.ApplyResources(this.mWindowTemplates, "mWindowTemplates");
            this.mWindowTemplates.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mWindowTemplates.Id = 401;
            this.mWindowTemplates.Name = "mWindowTemplates";
            // 
            // mViewSymbols
            // 
            resources.ApplyResources(this.mViewSymbols, "mViewSymbols");
            this.mViewSymbols.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewSymbols.Id = 43;
            this.mViewSymbols.Name = "mViewSymbols";
            // 
            // mViewZoom
            // 
            resources.ApplyResources(this.mViewZoom, "mViewZoom");
            this.mViewZoom.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewZoom.Enabled = false;
            this.mViewZoom.Id = 50;
            this.mViewZoom.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
            this.mViewZoom.Name = "mViewZoom";
            // 
            // mViewZoomOut
            // 
            resources.ApplyResources(this.mViewZoomOut, "mViewZoomOut");
            this.mViewZoomOut.Enabled = false;
            this.mViewZoomOut.Id = 51;
            this.mViewZoomOut.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Back) 
            | System.Windows.Forms.Keys.ShiftKey) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.F17 | System.Windows.Forms.Keys.Control))));
            this.mViewZoomOut.Name = "mViewZoomOut";
            // 
            // mViewActualSize
            // 
            resources.ApplyResources(this.mViewActualSize, "mViewActualSize");
            this.mViewActualSize.Enabled = false;
            this.mViewActualSize.Id = 53;
            this.mViewActualSize.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Control);
            this.mViewActualSize.Name = "mViewActualSize";
            // 
            // mReportComparisonReport
            // 
            resources.ApplyResources(this.mReportComparisonReport, "mReportComparisonReport");
            this.mReportComparisonReport.Id = 66;
            this.mReportComparisonReport.Name = "mReportComparisonReport";
            // 
            // mHelpUpdates
            // 
            resources.ApplyResources(this.mHelpUpdates, "mHelpUpdates");
            this.mHelpUpdates.Id = 73;
            this.mHelpUpdates.Name = "mHelpUpdates";
            // 
            // mHelpRegister
            // 
            resources.ApplyResources(this.mHelpRegister, "mHelpRegister");
            this.mHelpRegister.Enabled = false;
            this.mHelpRegister.Id = 74;
            this.mHelpRegister.Name = "mHelpRegister";
            // 
            // mViewCountIncrement
            // 
            resources.ApplyResources(this.mViewCountIncrement, "mViewCountIncrement");
            this.mViewCountIncrement.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.mViewCountIncrement.Id = 114;
            this.mViewCountIncrement.Name = "mViewCountIncrement";
            // 
            // mSpace
            // 
            this.mSpace.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.mSpace.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.mSpace.Id = 115;
            this.mSpace.Name = "mSpace";
            this.mSpace.TextAlignment = System.Drawing.StringAlignment.Far;
            this.mSpace.Width = 32;
            // 
            // mZoomRect
            // 
            this.mZoomRect.Id = 124;
            this.mZoomRect.Name = "mZoomRect";
            // 
            // mToolTipController
            // 
            this.mToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // mWorkingArea
            // 
            this.mWorkingArea.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.mWorkingArea.CurrentControl = null;
            resources.ApplyResources(this.mWorkingArea, "mWorkingArea");
            this.mWorkingArea.Name = "mWorkingArea";
            this.mToolTipController.SetSuperTip(this.mWorkingArea, null);
            // 
            // TakeoffForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mPopupBackout);
            this.Controls.Add(this.mPopupAreaTakeoff);
            this.Controls.Add(this.mPopupLinearTakeoff);
            this.Controls.Add(this.mPopupZoom);
            this.Controls.Add(this.mPopup3DView);
            this.Controls.Add(this.mWorkingArea);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "TakeoffForm";
            this.mToolTipController.SetSuperTip(this, null);
            this.Deactivate += new System.EventHandler(this.TakeoffForm_Deactivate);
            this.Shown += new System.EventHandler(this.TakeoffForm_Shown);
            this.Activated += new System.EventHandler(this.TakeoffForm_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.mBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSearchComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupZoom)).EndInit();
            this.mPopupZoom.ResumeLayout(false);
            this.mPopupZoom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopup3DView)).EndInit();
            this.mPopup3DView.ResumeLayout(false);
            this.mPopup3DView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupLinearTakeoff)).EndInit();
            this.mPopupLinearTakeoff.ResumeLayout(false);
            this.mPopupLinearTakeoff.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupAreaTakeoff)).EndInit();
            this.mPopupAreaTakeoff.ResumeLayout(false);
            this.mPopupAreaTakeoff.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPopupBackout)).EndInit();
            this.mPopupBackout.ResumeLayout(false);
            this.mPopupBackout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBarAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDockManager)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
