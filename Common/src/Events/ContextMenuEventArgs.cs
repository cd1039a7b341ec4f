using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Common.Events
{
    /// <summary>Data of the start of a context menu: where on the screen it is to appear.</summary>
    public class PreCreateContextMenuEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public PreCreateContextMenuEventArgs(int mouseX, int mouseY)
        {
            MouseX = mouseX;
            MouseY = mouseY;
        }

        /// <summary>The screen position of the pointer, across.</summary>
        public int MouseX { get; private set; }

        /// <summary>The screen position of the pointer, down.</summary>
        public int MouseY { get; private set; }
    }

    /// <summary>Data of an item added to the context menu being built.</summary>
    public class CreateUIContextMenuEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public CreateUIContextMenuEventArgs(ContextMenuItem item)
        {
            Item = item;
        }

        /// <summary>The item.</summary>
        public ContextMenuItem Item { get; private set; }
    }

    /// <summary>Whether an item of a context menu is shown, enabled and checked.</summary>
    public class ContextMenuItemState
    {
        /// <summary>Creates the state.</summary>
        public ContextMenuItemState(bool visible, bool enabled, bool isChecked)
        {
            Visible = visible;
            Enabled = enabled;
            Checked = isChecked;
        }

        /// <summary>Whether the item is shown.</summary>
        public bool Visible { get; private set; }

        /// <summary>Whether the item can be clicked.</summary>
        public bool Enabled { get; private set; }

        /// <summary>Whether the item has a check mark.</summary>
        public bool Checked { get; private set; }
    }

    /// <summary>An item of a context menu built by the core: a caption ("-" for a separator), its state, what a click does and its sub-items.</summary>
    public class ContextMenuItem
    {
        private readonly List<ContextMenuItem> mSubMenus = new List<ContextMenuItem>();

        /// <summary>Creates an item.</summary>
        public ContextMenuItem(string name, string caption, ContextMenuItemState state, EventHandler onClick)
        {
            Name = name;
            Caption = caption;
            State = state;
            OnClick = onClick;
        }

        /// <summary>The name of the item.</summary>
        public string Name { get; private set; }

        /// <summary>The text of the item; "-" makes a separator.</summary>
        public string Caption { get; private set; }

        /// <summary>The state of the item; null for shown, enabled and unchecked.</summary>
        public ContextMenuItemState State { get; private set; }

        /// <summary>What a click does; null for nothing.</summary>
        public EventHandler OnClick { get; private set; }

        /// <summary>The sub-items.</summary>
        public IList<ContextMenuItem> SubMenus
        {
            get { return mSubMenus; }
        }
    }
}
