/*
 * Builds the row context menu anew on each call. Each item gets a new menu state object built on
 * the same selection set, plus a command identifier and a caption. Separators split the items into
 * four groups: creation, editing, views and selection, and assignment. Only the Assimilate state
 * also takes the core, because its enable state looks at the whole open project, not at the
 * selection.
 */
namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuBuilder
{
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState;
    using Autodesk.Takeoff.UI.MenuState;
    using Autodesk.Takeoff.UI.Properties;
    using Autodesk.Takeoff.Utilities.Controls;

    /// <summary>
    /// Builds the menu of the rows: the commands on the selected entities, each item with the state that
    /// enables it.
    /// </summary>
    internal class NodeContextMenuBuilder : IContextMenuBuilder
    {
        private ITakeoffSelectionSet mSelectionSet;
        private ITakeoffCore mTakeoffCore;

        /// <summary>Creates the builder on the selection and the core.</summary>
        internal NodeContextMenuBuilder(ITakeoffSelectionSet selectionSet, ITakeoffCore takeoffCore)
        {
            mSelectionSet = selectionSet;
            mTakeoffCore = takeoffCore;
        }

        /// <summary>Builds the menu: creation, editing, selection and assignment commands in groups.</summary>
        public TakeoffContextMenuStrip BuildMenu()
        {
            // A new strip is made on every call, with new state objects, so no state is shared
            // between menus.
            TakeoffContextMenuStrip menu = new TakeoffContextMenuStrip();
            Add(menu, new NewItemMenuState(mSelectionSet), CommandIdentifiers.CreateItemCmd, Resources.STR_NEWITEM);
            Add(menu, new NewGroupMenuState(mSelectionSet), CommandIdentifiers.CreateTakeoffGroupCmd, Resources.STR_NEWGROUP);
            Add(menu, new CreateItemFromSelectionMenuState(mSelectionSet), CommandIdentifiers.CreateItemFromSelectionCmd, Resources.STR_CREATEOBJECTFROMSELECTION);
            menu.Items.Add(new ToolStripSeparator());
            Add(menu, new MergeMenuState(mSelectionSet), CommandIdentifiers.MergeEntityCmd, Resources.STR_MERGE);
            Add(menu, new DuplicateMenuState(mSelectionSet), CommandIdentifiers.DuplicateEntityCmd, Resources.STR_DUPLICACTE);
            Add(menu, new DeleteMenuState(mSelectionSet), CommandIdentifiers.DeleteCmd, Resources.STR_TAKEOOFCONTEXTMENUEDELETE);
            menu.Items.Add(new ToolStripSeparator());
            // The Views item gets an empty command identifier, not one from CommandIdentifiers.
            Add(menu, new ViewsMenuState(mSelectionSet), string.Empty, Resources.STR_VIEWS);
            Add(menu, new SelectAllObjectsMenuState(mSelectionSet), CommandIdentifiers.SelectObjectCmd, Resources.STR_TLPCONTEXTMENUSELECTALLINSTANCES);
            menu.Items.Add(new ToolStripSeparator());
            Add(menu, new AssignMenuState(mSelectionSet), CommandIdentifiers.AssignmentCmd, Resources.STR_ASSIGN);
            Add(menu, new UnassignMenuState(mSelectionSet), CommandIdentifiers.UnassignmentCmd, Resources.STR_UNASSIGN);
            // The core comes first and the selection second, which is the order the
            // AssimilateMenuState constructor takes them in.
            Add(menu, new AssimilateMenuState(mTakeoffCore, mSelectionSet), CommandIdentifiers.AssimilateCmd, Resources.STR_ASSIMILATEALLASSIGNEDITEMS);
            return menu;
        }

        /// <summary>
        /// Keeps each line above to one call: it wraps the state, the command and the caption in a
        /// TakeoffContextMenuItem.
        /// </summary>
        private static void Add(TakeoffContextMenuStrip menu, AMenuState state, string command, string text)
        {
            menu.Items.Add(new TakeoffContextMenuItem(state, command, text));
        }
    }
}
