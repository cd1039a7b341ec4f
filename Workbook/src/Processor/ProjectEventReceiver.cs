/*
 * Keeps the workbook in step with the host application by listening to project, document, takeoff,
 * hotkey and menu events from the shared core and pushing their data into the workbook control and
 * the WorkbookProcessor singleton. Project and takeoff handlers are attached at construction,
 * while section handlers are attached only once the core reports it has initialized. Saving and
 * Loaded form a matched pair: Saving writes the filter, selected page, tab order, column layouts,
 * recent formulas and row size, and Loaded reads the same keys back. Project-specific values go to
 * the project's settings, while recent formulas and row size go to the application-wide takeoff
 * settings.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Workbook.TreeList;
using Autodesk.Takeoff.Workbook.Utilities;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Workbook.Processor
{
    /// <summary>
    /// This class listens to project, document and takeoff events and keeps the workbook up to date.
    /// </summary>
    public class ProjectEventReceiver
    {
        /// <summary>
        /// All subscriptions happen here, so each instance built adds its own set of handlers to
        /// the shared event managers.
        /// </summary>
        public ProjectEventReceiver(ITakeoffForm form)
        {
            InitEvent(form);
        }

        /// <summary>
        /// Subscribes in stages and stops at the first missing manager, so a partial setup is
        /// possible: without a takeoff event manager, the project and hotkey handlers are attached
        /// but the entity, filter and main menu handlers are not.
        /// </summary>
        private void InitEvent(ITakeoffForm form)
        {
            // With no takeoff instance, nothing is subscribed and the receiver stays inert.
            if (CommonInterfacesProvider.Instance.TakeoffInstance == null)
            {
                return;
            }

            ITakeoffCore core = CommonInterfacesProvider.Instance.TakeoffCore;
            if (core == null)
            {
                return;
            }

            // Saving and Loaded carry the workbook state to and from the project file; Saved only
            // refreshes the displayed project name.
            core.ProjectEventManager.Saving += new EventHandler<ProjectCancelEventArgs>(ProjectEventManager_Saving);
            core.ProjectEventManager.Loaded += new EventHandler<ProjectEventArgs>(ProjectEventManager_Loaded);
            core.ProjectEventManager.Saved+=new EventHandler<ProjectSavedEventArgs>(ProjectEventManager_Saved);
            // Document events are wired later, in core_TakeoffCoreInitialized, rather than here
            // with the other managers.
            core.TakeoffCoreInitialized += new EventHandler(core_TakeoffCoreInitialized);

            // The hotkey handler is optional and is attached only when a form with a hotkey
            // manager is supplied.
            if (form != null && form.HotkeyManager != null)
            {
                form.HotkeyManager.HotkeyDown += new EventHandler<KeyEventArgs>(HotkeyManager_HotkeyDown);
            }

            ITakeoffEventManager takeoffManager = core.TakeoffEventManager;
            if (takeoffManager == null)
            {
                return;
            }

            // Entity updates refresh both views, and filter changes switch the workbook between
            // sheet and project scope.
            takeoffManager.OnEntityUpdated += new EventHandler<UpdateEntityEventArgs>(TakeoffEventManager_OnEntityUpdated);
            takeoffManager.WorkbookFilterChanged += new EventHandler<WorkbookFilterChangedEventArgs>(TakeoffEventManager_WorkbookFilterChanged);
            if (core.CoreEventManager != null)
            {
                core.CoreEventManager.MainMenuShown +=new EventHandler<EventArgs>(CoreEventManager_MainMenuShown);
            }
        }

        /// <summary>
        /// Runs each time the core raises its initialized event and adds the section handlers on
        /// each run; a null core at that moment leaves them unsubscribed.
        /// </summary>
        private void core_TakeoffCoreInitialized(object sender, EventArgs e)
        {
            ITakeoffCore core = CommonInterfacesProvider.Instance.TakeoffCore;

            if (core == null)
            {
                return;
            }

           core.DocumentEventManager.SectionActivated += new EventHandler<SectionEventArgs>(DocumentEventManager_SectionActivated);
           core.DocumentEventManager.PropertiesChanged+=new EventHandler<SectionPropertyChangedEventArgs>(DocumentEventManager_PropertiesChanged);
        }

        /// <summary>
        /// Maps the event's flag onto the two filter values: SheetOnly true gives
        /// WorkbookFilter.Sheet, false gives WorkbookFilter.Project.
        /// </summary>
        private void TakeoffEventManager_WorkbookFilterChanged(object sender, WorkbookFilterChangedEventArgs e)
        {
            if (e.SheetOnly)
            {
                CommonInterfacesProvider.Instance.Workbook.Filter = WorkbookFilter.Sheet;
            }
            else
            {
                CommonInterfacesProvider.Instance.Workbook.Filter = WorkbookFilter.Project;
            }
        }

		/// <summary>
		/// Protected virtual so a derived receiver can change how an activated section is shown;
		/// the base version only copies the section title into the workbook.
		/// </summary>
		protected virtual void DocumentEventManager_SectionActivated(object sender, SectionEventArgs e)
		{
            ISection section = e.Section as ISection;
            if (section == null)
            {
                return;
            }

            string sectionName = section.Title;
            WorkbookControl ecWorkbook = CommonInterfacesProvider.Instance.Workbook;
            // An empty or null title leaves the current section name unchanged.
            if( !string.IsNullOrEmpty(sectionName) && ecWorkbook != null)
            {
                ecWorkbook.CurrentSectionName =sectionName;
            }
        }

        /// <summary>
        /// Adapt to section  Title Property changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentEventManager_PropertiesChanged(object sender, SectionPropertyChangedEventArgs e)
        {
            if (e.ChangedData == null)
            {
                return;
            }

            // Only DocumentTitle changes matter, and only for the section that is currently
            // activated, since the workbook shows just that section's name.
            foreach(PropertyChangedData data in e.ChangedData)
            {
               if(data.Type == TakeoffDocumentProperties.DocumentTitle)
               {
                   ISection section =data.Element as  ISection;
                   // Compares references with the active project's activated section, so renaming
                   // any other section has no effect on the workbook.
                   if(section != null && section == CommonInterfacesProvider.Instance.ActiveProject.DocumentManager.ActivatedSection)
                   {
                       string sectionName = section.Title;
                       WorkbookControl ecWorkbook = CommonInterfacesProvider.Instance.Workbook;
                       if (!string.IsNullOrEmpty(sectionName) && ecWorkbook != null)
                       {
                           ecWorkbook.CurrentSectionName = sectionName;
                       }

                       // Stops after the first matching entry, so the first title change reported
                       // for the active section in a batch is the only one applied.
                       break;
                   }
               }
            }
        }
		/// <summary>
		/// Updates the shown project name after a save, which covers a save under a new name.
		/// </summary>
		private void ProjectEventManager_Saved(object sender, ProjectSavedEventArgs e) 
		{
            WorkbookControl ecWorkbook = CommonInterfacesProvider.Instance.Workbook;

            // Failed saves and saves flagged as inner are ignored, so the name changes only after
            // a real, successful save.
            if(ecWorkbook ==null || e.Failed || e.InnerSave)
            {
                return;
            }

            ecWorkbook.CurrentProjectName = e.Project.ProjectName;
		}

        /// <summary>
        /// Decides whether a hotkey should be treated as handled, which happens only when a node
        /// and a column are focused, the selected tree list itself has focus, and the focused
        /// column accepts this key as text input.
        /// </summary>
        private void HotkeyManager_HotkeyDown(object sender, KeyEventArgs e)
        {
            WorkbookControl ecWorkbook = CommonInterfacesProvider.Instance.Workbook;
            if (ecWorkbook == null)
            {
                return;
            }
            WorkbookTreeListColumn focusedColumn = ecWorkbook.FocusedColumn;
            WorkbookTreeListNode focusedNode = ecWorkbook.FocusedNode;

            if (focusedNode != null && focusedColumn != null &&
                ecWorkbook.SelectedTreeList != null &&
                ecWorkbook.SelectedTreeList.Focused &&
                focusedColumn.IsNeededTextKey(e.KeyData))
            {
                // Setting Handled marks the key as consumed; in every other case the event passes
                // through unchanged.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Closes any open cell editors whenever the main menu is shown.
        /// </summary>
        private void CoreEventManager_MainMenuShown(object sender, EventArgs e)
        {
            if (CommonInterfacesProvider.Instance.Workbook != null)
            {
                CommonInterfacesProvider.Instance.Workbook.CloseEditors();
            }
        }

        /// <summary>
        /// Feeds the same updated entities to both the detail and summary update providers,
        /// whichever view is visible, so the view that is not shown is current when it is selected.
        /// </summary>
        private void TakeoffEventManager_OnEntityUpdated(object sender, UpdateEntityEventArgs e)
        {
            //Update detail view
            WorkbookProcessor.Instance.DetailViewProcessor.UpdateProvider.EntityUpdate(e.UpdatedTakeoffEntities, false);
            //Update summary view
            WorkbookProcessor.Instance.SummaryViewProcessor.UpdateProvider.EntityUpdate(e.UpdatedTakeoffEntities, false);

            WorkbookControl ecWorkbook = CommonInterfacesProvider.Instance.Workbook;
            if (ecWorkbook == null)
            {
                return;
            }
            // Only the header of the view currently selected is refreshed.
            if (ecWorkbook.SelectedTreeListType == TreeListType.DetailView)
            {
                WorkbookProcessor.Instance.DetailViewProcessor.UpdateWorkbookHeader();
            }
            else
            {
                WorkbookProcessor.Instance.SummaryViewProcessor.UpdateWorkbookHeader();
            }
        }

        /// <summary>
        /// Restores the workbook state saved by ProjectEventManager_Saving; a failed load leaves
        /// the workbook untouched.
        /// </summary>
        private void ProjectEventManager_Loaded(object sender, ProjectEventArgs e)
        {
            if (e.Failed)
            {
                return;
            }

            //Remember the dirty flag. 
            //There is the case that xml file does not have all information   
            //So this method need to be called in project loaded stage. 
            bool dirtyflag = e.Project.IsDirty;

            // The name comes from the file path: a path ending in Plan.xml gives Plan, and an
            // empty result keeps the previous name.
            string projectName = Path.GetFileNameWithoutExtension(e.Project.FilePath);
            if (!string.IsNullOrEmpty(projectName))
            {
                CommonInterfacesProvider.Instance.Workbook.CurrentProjectName = projectName;
            }

            WorkbookProcessor processor = WorkbookProcessor.Instance;
            WorkbookControl ecWorkbook = CommonInterfacesProvider.Instance.Workbook;
            ITakeoffProjectSettings projectSettings = e.Project.ProjectSettings;
            ITakeoffSettings settings = CommonInterfacesProvider.Instance.TakeoffInstance.TakeoffSettings;
            // These defaults, Sheet for the filter and 0 for the page, remain whenever the setting
            // calls below leave the ref values unchanged.
            int filter = (int)WorkbookFilter.Sheet;
            int selectedDbID = 0;
            //Summary view
            projectSettings.GetProjectSetting("WorkbookFilter", ref filter);
            // The views are built under the project's filter, so that the selected page is found among them.
            ecWorkbook.Filter = (WorkbookFilter)filter;
            //if src has value, gets the value from project settings.
            processor.SummaryViewProcessor.UpdateProvider.Update(e.Project.EntityProcessor.RootEntity, false);
            // The stored value is a database ID written by GetSelectedPageID, not a tab index,
            // despite the key's name.
            projectSettings.GetProjectSetting("WorkbookSelectedPageIndex", ref selectedDbID);
            // The tab order is built against the current list of group database IDs, after the
            // summary view has been updated.
            processor.PageOrder = projectSettings.GetWbTabOrderDictionary(WorkbookProcessor.Instance.GetGroupDatabaseIDList());
            //Summary view
            ColumnInfoManager.SetSummaryViewColumnsInfo(projectSettings.WbSummaryColumnList);
            // Runs after the views, tab order and column info are set up, so the selected page can
            // be looked up and its header shown.
            SetSelectedPage(selectedDbID, e.Project);

            //Equations and Macros shared
            WorkbookProcessor.Instance.RecentlyUsedFormulas = settings.RecentlyUsedFormula;
            // Converts the stored font size text into a RowSize through GetSowSize, the inverse of
            // RowSizeToString used in Saving.
            processor.RowSize = GetSowSize(settings.WBDisplayOptionsFontSize);

            //Restore the dirty flag.
            e.Project.IsDirty = dirtyflag;
        }

        /// <summary>
        /// Writes every piece of workbook state that ProjectEventManager_Loaded reads back, under
        /// the same setting keys.
        /// </summary>
        private void ProjectEventManager_Saving(object sender, ProjectCancelEventArgs e)
        {
            WorkbookProcessor processor = WorkbookProcessor.Instance;
            WorkbookControl ecWorkbook = CommonInterfacesProvider.Instance.Workbook;
            ITakeoffProjectSettings projectSettings = e.Project.ProjectSettings;
            ITakeoffSettings settings = CommonInterfacesProvider.Instance.TakeoffInstance.TakeoffSettings;

            //save parameters while project save.
                projectSettings.AddProjectSetting("WorkbookFilter", (int)ecWorkbook.Filter, true);
            // Stores -1 when no tree list is selected or the selected one has no entity in its
            // Tag.
            projectSettings.AddProjectSetting("WorkbookSelectedPageIndex", GetSelectedPageID(), true);
            projectSettings.WbTabOrderDictionary = processor.PageOrder;

            // Column layouts of both views are saved through their update providers, whichever
            // view is shown.
            processor.DetailViewProcessor.UpdateProvider.SaveColumnsInfo();
            processor.SummaryViewProcessor.UpdateProvider.SaveColumnsInfo();
            settings.RecentlyUsedFormula = WorkbookProcessor.Instance.RecentlyUsedFormulas;
            // Stored as text, so ProjectEventManager_Loaded must parse it back with GetSowSize.
            settings.WBDisplayOptionsFontSize = RowSizeToString(processor.RowSize);
        }

        /// <summary>
        /// Matches the exact, case-sensitive strings Small, Medium and Large; any other value,
        /// including null or "small", falls back to Medium.
        /// </summary>
        private RowSize GetSowSize(string fontSize)
        {
            switch (fontSize)
            {
                case "Small":
                    return RowSize.Small;
                case "Medium":
                    return RowSize.Medium;
                case "Large":
                    return RowSize.Large;
                default:
                    return RowSize.Medium;
            }
        }

        /// <summary>
        /// Get RowSize's string.
        /// </summary>
        /// <param name="sizeType">OLEViewer.RowSize</param>
        private string RowSizeToString(RowSize sizeType)
        {
            // The exact inverse of GetSowSize for the three known sizes, so a size survives a save
            // and reload; an unknown value is written as Medium.
            switch (sizeType)
            {
                case RowSize.Small:
                    return "Small";
                case RowSize.Medium:
                    return "Medium";
                case RowSize.Large:
                    return "Large";
                default:
                    return "Medium";
            }
        }
		
		/// <summary>
		/// Reads the database ID of the entity held in the selected tree list's Tag, which is the
		/// value Saving stores as the selected page.
		/// </summary>
		private int GetSelectedPageID()
		{
			WorkbookControl ecWorkbookControl = CommonInterfacesProvider.Instance.Workbook;

			// if the selected tree list is not null then 
			if (ecWorkbookControl.SelectedTreeList != null)
			{
                ITakeoffEntity ecEntity = ecWorkbookControl.SelectedTreeList.Tag as ITakeoffEntity;
				if (ecEntity != null)
				{
					return ecEntity.DatabaseID;
				}
			}
			// -1 marks "no page"; on reload this ID finds neither a group nor an item, so only a
			// header refresh happens.
			return -1;
		}

		/// <summary>
		/// Re-selects the page saved with the project: a group ID selects that group's tree list,
		/// while an item ID brings the item into the detail view only if the detail view can show
		/// it.
		/// </summary>
		private void SetSelectedPage(int databaseID, ITakeoffProject proj)
		{
			WorkbookProcessor processor = WorkbookProcessor.Instance;
			WorkbookControl ecWorkbookControl = CommonInterfacesProvider.Instance.Workbook;

            ITakeoffEntity ecEntity = proj.EntityProcessor.GetTakeoffEntity(databaseID);
            // A group ID selects its tree list directly, and the ID lookup is repeated on the
            // WorkbookProcessor side to get that list.
            if (ecEntity is ITakeoffGroup)
            {
                ecWorkbookControl.SelectedTreeList = WorkbookProcessor.Instance.GetWorkbookTreeList(databaseID);
            }
            else
            {
                // An ID that is neither a group nor an item, such as the -1 written when nothing
                // was selected, changes no selection.
                if (ecEntity is ITakeoffItem)
                {
                    if (processor.DetailViewProcessor.UpdateProvider.IsVisible(ecEntity))
                    {
                        processor.DetailViewProcessor.UpdateProvider.UpdateView(ecEntity);
                    }
                }
            }
			// The header refresh follows whichever view type ends up selected after the steps
			// above.
			if (ecWorkbookControl.SelectedTreeListType == TreeListType.DetailView)
			{
				processor.DetailViewProcessor.UpdateWorkbookHeader();
			}
			else
			{
				processor.SummaryViewProcessor.UpdateWorkbookHeader();
			}
		
		}
    }
}
