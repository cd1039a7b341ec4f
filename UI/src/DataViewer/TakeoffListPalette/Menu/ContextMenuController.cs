/*
 * Builds a new context menu for the tree list on each right mouse down, choosing the builder by
 * what lies under the cursor: column header areas get a column menu, while rows, cells, row
 * indicators and empty space get a node menu. The new strip becomes the tree list's
 * ContextMenuStrip, and its Opening and item Click handlers are attached. On Opening, each item's
 * visible, enabled and checked states are refreshed, and the Views submenu is rebuilt from the
 * entity processor for the single focused object. Clicking a command item runs its command through
 * the commands manager, and clicking a view item picks that view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuBuilder;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu.MenuState;
using Autodesk.Takeoff.UI.Properties;
using Autodesk.Takeoff.Utilities.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Menu
{
    /// <summary>
    /// manage all Data view context menu commands in
    /// </summary>
    public class ContextMenuController
    {
        // context menu strip
        TakeoffContextMenuStrip mMenu;
        // selection set
        ITakeoffSelectionSet mSelectionSet;
        // DataViews
        DevExpress.XtraTreeList.TreeList mTreeList;
        //takeoff core
        ITakeoffCore mTakeoffCore;
           /// <summary>
        /// constructor
        /// </summary>
        /// <param name="takeoffCore"></param>
        /// <param name="selectionSet"></param>
        /// <param name="treeList"></param>
        public ContextMenuController(ITakeoffCore takeoffCore, ITakeoffSelectionSet selectionSet, DevExpress.XtraTreeList.TreeList treeList)
        {
            mTakeoffCore = takeoffCore;
            mSelectionSet = selectionSet;
            mTreeList = treeList;
            // The menu is rebuilt on every right click rather than once, so it always matches the
            // current hit target and selection.
            mTreeList.MouseDown += new MouseEventHandler(mTreeList_MouseDown);
        }

        // build menu  and bind menu event on mouse down event
        private void mTreeList_MouseDown(object sender, MouseEventArgs e)
        {
            // create a new context menu when click right mouse button
            if (e.Button == MouseButtons.Right)
            {
                // The previous strip is simply replaced; its handlers stay attached to it, not to
                // the new one.
                mMenu = BuildMenu() as TakeoffContextMenuStrip;

                mTreeList.ContextMenuStrip = mMenu;

                // Handlers must be attached after assignment; only top-level items get
                // Item_Clicked, while view subitems added later get View_Clicked.
                BindContextMenuStripEvent();
            }
        }

        // set menu states before open
        private void mMenu_Opening(object sender, CancelEventArgs e)
        {
            // States are computed at opening time, so they reflect the selection at that moment
            // rather than when the menu was built.
            SetMenuStates(sender as TakeoffContextMenuStrip);
        }

        // invoke command when item clicked 
        private void Item_Clicked(object sender, EventArgs e)
        {
            TakeoffContextMenuItem menuItem = (sender as TakeoffContextMenuItem);
            if (menuItem != null)
            {
                // The item's own Command identifies what runs; no argument is passed.
                mTakeoffCore.TakeoffCommandsManager.ExcuteCommand(menuItem.Command, null);
            }
        }

        // invoke commands when view menu item clicked
        private void View_Clicked(object sender, EventArgs e)
        {
            ToolStripMenuItem viewMenu = (sender as ToolStripMenuItem);
            ReadOnlyCollection<ITakeoffEntity> entities = mSelectionSet.SelectedEntity;
            // Tag holds the view key stored by RefreshViewItems. Nothing happens unless exactly
            // one entity is selected and it is an ITakeoffObject.
            if (viewMenu == null || viewMenu.Tag == null || string.IsNullOrEmpty(viewMenu.Tag.ToString())
                || entities == null || entities.Count != 1 || !(entities[0] is ITakeoffObject))
            {
                return;
            }
            mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor.PickView(entities[0], viewMenu.Tag.ToString());
        }

        // set menu items states
        private void SetMenuStates(TakeoffContextMenuStrip menu)
        {
            for (int i = 0; i < menu.Items.Count; ++i)
            {
                TakeoffContextMenuItem item = menu.Items[i] as TakeoffContextMenuItem;
                if (item != null)
                {
                    // Enabled and checked states and the Views submenu are refreshed only for
                    // items that end up visible.
                    if (item.SetVisibleState())
                    {
                        item.SetEnableState();
                        item.SetCheckedState();

                        // init subitems in 'View' menu
                        if (item.Name == Resources.STR_VIEWS)
                        {
                            RefreshViewItems(menu, item);
                        }

                    }
                }
            }
        }

        // refresh view items
        private void RefreshViewItems(TakeoffContextMenuStrip menu, ToolStripMenuItem viewMenuItem)
        {
            if (viewMenuItem == null)
            {
                return;
            }
            ToolStripMenuItem viewMenu = viewMenuItem;

            // The list is cleared first, so items from an earlier opening never remain, even when
            // a check below returns early and leaves the submenu empty.
            viewMenu.DropDownItems.Clear();
            // Views are listed only for a single selected entity that is also an ITakeoffObject.
            if (mSelectionSet.SelectedObservable.Count != 1)
            {
                return;
            }
            ITakeoffObject entity = mSelectionSet.FocusedEntity as ITakeoffObject;
            if (entity == null)
            {
                return;
            }
            Dictionary<string, string> viewDic = new Dictionary<string, string>();
            string activeKey = string.Empty;

            ITakeoffEntityProcessor entityProcessor = mTakeoffCore.TakeoffInstance.ActiveProject.EntityProcessor;
            if (entityProcessor == null)
            {
                return;
            }
            // activeKey receives the key of the view currently in use, which is used below to
            // check the matching item.
            entityProcessor.GetViews(entity, out viewDic, out activeKey);

            if (viewDic == null || viewDic.Count == 0)
            {
                return;
            }
            foreach (string key in viewDic.Keys)
            {
                // In a menu label, a single ampersand marks a mnemonic, so each one is doubled to
                // show it literally; for example, "A&B" becomes "A&&B" and displays as A&B.
                string viewName = viewDic[key].Replace("&", "&&");
                ToolStripMenuItem menuItem = menu.AddMenuItem(viewMenuItem.DropDownItems, viewName, View_Clicked);
                // The key, not the display name, goes in Tag so View_Clicked can pass it to
                // PickView.
                menuItem.Tag = key;
                if (key == activeKey)
                {
                    menuItem.Checked = true;
                }
            }
        }
        /// <summary>
        /// bind context menu item event
        /// </summary>
        private void BindContextMenuStripEvent()
        {
            mMenu.Opening += new CancelEventHandler(mMenu_Opening);
            foreach (ToolStripItem item in mMenu.Items)
            {
                item.Click += new EventHandler(Item_Clicked);
            }
        }

        // build columns menu & nodes menu
        private ContextMenuStrip BuildMenu()
        {
            // hit test
            TreeListHitInfo hitTest = mTreeList.CalcHitInfo(mTreeList.PointToClient(Control.MousePosition));
            if (hitTest == null)
            {
                return null;
            }

            IContextMenuBuilder menuBuilder = null;
            // Header hits, such as the column header arrow, the sort button or blank header space,
            // get the column menu.
            if (hitTest.HitInfoType == HitInfoType.Column     // drop down arrow in ColumnHeader
                || hitTest.HitInfoType == HitInfoType.Button  // DoNotSort Button
                || hitTest.HitInfoType == HitInfoType.HeaderPanel)  // blank ColumnHeader
            {
                menuBuilder = new ColumnContextMenuBuilder(mTreeList);
            }
            else if (hitTest.HitInfoType == HitInfoType.Cell    // not blank area
                || hitTest.HitInfoType == HitInfoType.Empty     // blank area
                || hitTest.HitInfoType == HitInfoType.RowIndicator // row indicator
                || hitTest.HitInfoType == HitInfoType.Row)      // row
            {
                menuBuilder = new NodeContextMenuBuilder(mSelectionSet, mTakeoffCore);
            }

            // Hit types not listed above keep this empty strip.
            TakeoffContextMenuStrip menu = new TakeoffContextMenuStrip();
            if (menuBuilder != null)
            {
                menu = menuBuilder.BuildMenu();
            }

            return menu;
        }

    }
}
