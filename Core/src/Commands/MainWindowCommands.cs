using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Enums;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Viewer;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>A command whose run is the action it was made with.</summary>
    internal class WindowCommand : ACommand
    {
        private readonly Action<WindowCommand> mAction;

        internal WindowCommand(string identifier, Action<WindowCommand> action) : base(identifier)
        {
            mAction = action;
        }

        /// <summary>Runs the action.</summary>
        public override void DoExecute()
        {
            mAction(this);
        }

        /// <summary>Checks this command and unchecks the others of its group.</summary>
        internal void CheckInGroup(IEnumerable<WindowCommand> group)
        {
            foreach (WindowCommand command in group)
            {
                command.Checked = command == this;
            }
        }
    }

    /// <summary>
    /// Shows and hides a palette of the main window: a run shows it (creating it with its control
    /// the first time, or after a reset of the layout) when it is hidden, and hides it when it is
    /// shown. Checked follows the palette, also when the user closes it. Whether it is open is kept
    /// in the settings for the next start.
    /// </summary>
    internal class PaletteCommand : ACommand
    {
        private readonly TakeoffInstance mInstance;
        private readonly Guid mId;
        private readonly string mTitle;
        private readonly DockStyle mDock;
        private readonly Func<ITakeoffForm, Control> mContent;

        internal PaletteCommand(TakeoffInstance instance, ECommand identifier, Guid id, string title, DockStyle dock, Func<ITakeoffForm, Control> content)
            : base(identifier.ToString())
        {
            mInstance = instance;
            mId = id;
            mTitle = title;
            mDock = dock;
            mContent = content;
        }

        /// <summary>The identifier of the palette.</summary>
        public override Guid CommandId
        {
            get { return mId; }
        }

        /// <summary>Shows the palette when it is hidden, hides it when it is shown.</summary>
        public override void DoExecute()
        {
            ITakeoffForm form = mInstance.TakeoffForm;
            if (form == null)
            {
                return;
            }
            IControlPalette palette = form.FindControlPalette(mId);
            if (Checked && palette != null && palette.Visible)
            {
                palette.Visible = false;
                return;
            }
            if (palette == null)
            {
                palette = form.CreateControlPalette(mId);
                if (palette == null)
                {
                    // A window without palettes.
                    return;
                }
                palette.Dock = mDock;
                palette.VisibleChanged += delegate { Checked = palette.Visible; };
            }
            if (string.IsNullOrEmpty(palette.Title))
            {
                palette.Title = mTitle;
            }
            if (palette.Content == null)
            {
                palette.Content = mContent(form);
            }
            palette.Visible = true;
            Checked = true;
        }

        /// <summary>Keeps whether the palette is open in the settings.</summary>
        public override void SaveSettings()
        {
            mInstance.Settings.OpenWindows.Remove(Identifier);
            if (Checked)
            {
                mInstance.Settings.OpenWindows.Add(Identifier);
            }
        }
    }

    /// <summary>
    /// Searches the takeoff tree of the open project for the text in Tag: the entities whose name
    /// holds it are listed in the search palette, which is opened. An empty text cancels the search.
    /// </summary>
    internal class SearchCommand : ACommand
    {
        private readonly TakeoffInstance mInstance;

        internal SearchCommand(TakeoffInstance instance) : base(CommandIdentifiers.CMD_SEARCH)
        {
            mInstance = instance;
        }

        /// <summary>Searches without a way to cancel.</summary>
        public override void DoExecute()
        {
            DoExecute(null);
        }

        /// <summary>Searches; the CancelEventArgs given is cancelled when there is nothing to search for.</summary>
        protected override void DoExecute(object parameter)
        {
            CancelEventArgs cancel = parameter as CancelEventArgs;
            string text = (Tag as string ?? string.Empty).Trim();
            if (text.Length == 0)
            {
                if (cancel != null)
                {
                    cancel.Cancel = true;
                }
                return;
            }
            ListBox results = mInstance.Core.SearchResults;
            results.Items.Clear();
            if (mInstance.Project != null)
            {
                AddMatches(results, mInstance.Project.EntityProcessor.RootEntity, text);
            }
            ACommand palette = mInstance.Core.GetCommandByIdentifier(ECommand.VIEWSEARCH.ToString());
            if (!palette.Checked)
            {
                palette.Execute();
            }
        }

        private static void AddMatches(ListBox results, ITakeoffEntity entity, string text)
        {
            foreach (ITakeoffEntity child in entity.Children)
            {
                if (child.Name != null && child.Name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                {
                    results.Items.Add(new SearchResult(child));
                }
                AddMatches(results, child, text);
            }
        }
    }

    /// <summary>An entity found by a search, listed by its name.</summary>
    internal class SearchResult
    {
        internal SearchResult(ITakeoffEntity entity)
        {
            Entity = entity;
        }

        internal ITakeoffEntity Entity { get; private set; }

        /// <summary>The name of the entity.</summary>
        public override string ToString()
        {
            return Entity.Name;
        }
    }

    /// <summary>
    /// The commands of the main window: its tools (enabled while a project is open), its View menu
    /// acting on the viewer, its Window menu showing palettes and bars, and the search.
    /// </summary>
    internal static class MainWindowCommands
    {
        /// <summary>The tool commands and the tools they start.</summary>
        private static readonly string[,] mTools =
        {
            { "SELECT", "SELECTTOOL" },
            { "PAN", "PANTOOL" },
            { "ZOOM", "ZOOMTOOL" },
            { "ZOOMRECT", "ZOOMRECTTOOL" },
            { "TURNTABLE", "TURNTABLETOOL" },
            { "ORBIT", "ORBITTOOL" },
            { "MODELTAKEOFF", "MODELTAKEOFFTOOL" },
            { "SEARCHTAKEOFF", "SEARCHTAKEOFFTOOL" },
            { "SINGLECLICKAUTOTAKEOFF", "SINGLECLICKAUTOTAKEOFFTOOL" },
            { "TAKEOFFONECLICKLINEAR", "LINEARTAKEOFFTOOL" },
            { "TAKEOFFPOLYLINELINEAR", "POLYLINEINPUTTOOL" },
            { "TAKEOFFRECTANGLELINEAR", "RECTANGLELINEARTAKEOFFTOOL" },
            { "TAKEOFFCIRCLELINEAR", "RECTANGLELINEARTAKEOFFTOOL" },
            { "TAKEOFFPOLYLINEAREA", "POLYLINEAREATAKEOFFTOOL" },
            { "TAKEOFFRECTANGLEAREA", "AREATAKEOFFTOOL" },
            { "TAKEOFFCIRCLEAREA", "AREATAKEOFFTOOL" },
            { "TAKEOFFCOUNT", "COUNTTAKEOFFTOOL" },
            { "TAKEOFFPOLYLINEBACKOUT", "POLYLINEBACKOUTTOOL" },
            { "TAKEOFFRECTANGLEBACKOUT", "BACKOUTTOOL" },
            { "TAKEOFFCIRCLEBACKOUT", "BACKOUTTOOL" },
            { "TAKEOFFCOUNTBACKOUT", "BACKOUTTOOL" },
            { "SHAPELINE", "LINESHAPETOOL" },
            { "TEXTTOOL", "TEXTTOOL" },
            { "CALLOUT1", "CALLOUTTOOL" },
            { "STAMP1", "STAMPTOOL" }
        };

        /// <summary>The standard view commands and the views they set.</summary>
        private static readonly string[,] mStandardViews =
        {
            { "STANDARD_VIEW_FRONT", "Front" },
            { "STANDARD_VIEW_BACK", "Back" },
            { "STANDARD_VIEW_LEFT", "Left" },
            { "STANDARD_VIEW_RIGHT", "Right" },
            { "STANDARD_VIEW_TOP", "Top" },
            { "STANDARD_VIEW_BOTTOM", "Bottom" },
            { "STANDARD_VIEW_FRONTBOTTOMLEFT", "Front Bottom Left" },
            { "STANDARD_VIEW_FRONTBOTTOMRIGHT", "Front Bottom Right" },
            { "STANDARD_VIEW_FRONTTOPLEFT", "Front Top Left" },
            { "STANDARD_VIEW_FRONTTOPRIGHT", "Front Top Right" }
        };

        internal static void Register(TakeoffCore core, TakeoffInstance instance)
        {
            TakeoffViewer viewer = core.Viewer;
            for (int i = 0; i < mTools.GetLength(0); i++)
            {
                string tool = mTools[i, 1];
                WindowCommand command = new WindowCommand(mTools[i, 0], c => core.Tools.ActivateTool(tool));
                command.Enabled = false;
                core.RegisterCommand(command);
            }

            WindowCommand labels = new WindowCommand(ECommand.VIEWLABELS.ToString(), c => viewer.ShowLabels = c.Checked = !c.Checked);
            labels.Checked = viewer.ShowLabels;
            core.RegisterCommand(labels);
            List<WindowCommand> colors = new List<WindowCommand>();
            colors.Add(new WindowCommand(ECommand.VIEWCOLOR.ToString(), c => { viewer.ColorMode = ViewerColorMode.Color; c.CheckInGroup(colors); }));
            colors.Add(new WindowCommand(ECommand.VIEWGRAYSCALE.ToString(), c => { viewer.ColorMode = ViewerColorMode.GrayScale; c.CheckInGroup(colors); }));
            colors.Add(new WindowCommand(ECommand.VIEWBLACKANDWHITE.ToString(), c => { viewer.ColorMode = ViewerColorMode.BlackAndWhite; c.CheckInGroup(colors); }));
            colors[0].Checked = true;
            colors.ForEach(core.RegisterCommand);
            List<WindowCommand> views = new List<WindowCommand>();
            for (int i = 0; i < mStandardViews.GetLength(0); i++)
            {
                string view = mStandardViews[i, 1];
                views.Add(new WindowCommand(mStandardViews[i, 0], c => { viewer.StandardView = view; c.CheckInGroup(views); }));
            }
            views.ForEach(core.RegisterCommand);
            core.RegisterCommand(new WindowCommand(ECommand.FITTOWINDOW.ToString(), c => viewer.FitToWindow()));

            List<PaletteCommand> palettes = core.Palettes;
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWWORKBOOK, new Guid("0E4C3A1B-6C2D-4B8E-9F10-2A3B4C5D6E7F"), "Workbook", DockStyle.Bottom, f => f.WorkbookProcessor.Workbook));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWDOCUMENTS, CommandIdentifiers.GuidDocuments, "Documents", DockStyle.Left, f => f.DocumentsControl));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWTLP, new Guid("1F5D4B2C-7D3E-4C9F-8A21-3B4C5D6E7F80"), "Takeoff List", DockStyle.Right, f => f.TakeoffListPalette.Control));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWPROPERTIES, new Guid("2A6E5C3D-8E4F-4DA0-9B32-4C5D6E7F8091"), "Properties", DockStyle.Right, f => core.PropertiesControl));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWNAVIGATOR, new Guid("3B7F6D4E-9F50-4EB1-8C43-5D6E7F8091A2"), "Navigator", DockStyle.Left, f => core.NavigatorControl));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWMODELS, new Guid("4C807E5F-A061-4FC2-9D54-6E7F8091A2B3"), "Models", DockStyle.Left, f => core.ModelControl));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWBOOKMARKS, new Guid("5D918F60-B172-40D3-8E65-7F8091A2B3C4"), "Bookmarks", DockStyle.Left, f => core.BookmarksControl));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWLAYERS, new Guid("6EA29071-C283-41E4-9F76-8091A2B3C4D5"), "Layers", DockStyle.Right, f => core.LayersControl));
            palettes.Add(new PaletteCommand(instance, ECommand.VIEWSEARCH, new Guid("7FB3A182-D394-42F5-8087-91A2B3C4D5E6"), "Search", DockStyle.Bottom, f => core.SearchControl));
            palettes.ForEach(core.RegisterCommand);
            core.RegisterCommand(new WindowCommand(ECommand.VIEWTOOLS.ToString(), c =>
            {
                c.Checked = !c.Checked;
                if (instance.TakeoffForm != null)
                {
                    instance.TakeoffForm.ToolPaletteVisible = c.Checked;
                }
            }));
            core.RegisterCommand(new WindowCommand(ECommand.VIEWTOOLBAR.ToString(), c =>
            {
                c.Checked = !c.Checked;
                if (instance.TakeoffForm != null && instance.TakeoffForm.ContextualToolbar != null)
                {
                    instance.TakeoffForm.ContextualToolbar.Visible = c.Checked;
                }
            }));
            core.RegisterCommand(new WindowCommand(ECommand.VIEWRESETLAYOUT.ToString(), c =>
            {
                if (instance.TakeoffForm != null)
                {
                    instance.TakeoffForm.RestoreLayoutFromXml(true);
                }
            }));
            core.RegisterCommand(new SearchCommand(instance));
        }

        /// <summary>Checks the tool command and unchecks the other tool commands, as a click on its tool palette button does.</summary>
        internal static void CheckTool(TakeoffCore core, string identifier)
        {
            for (int i = 0; i < mTools.GetLength(0); i++)
            {
                core.GetCommandByIdentifier(mTools[i, 0]).Checked = mTools[i, 0] == identifier;
            }
        }

        /// <summary>Enables the tool commands and starts the select tool (when a project is loaded), or disables them (when it is closed).</summary>
        internal static void EnableTools(TakeoffCore core, bool enable)
        {
            for (int i = 0; i < mTools.GetLength(0); i++)
            {
                core.GetCommandByIdentifier(mTools[i, 0]).Enabled = enable;
            }
            if (enable)
            {
                ACommand select = core.GetCommandByIdentifier("SELECT");
                select.Checked = true;
                select.Execute();
            }
        }
    }
}
