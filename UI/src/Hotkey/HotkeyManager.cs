using Autodesk.Takeoff.UI.Properties;
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Tool;
using Autodesk.Takeoff.Common.Interfaces.View;

using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;

using Autodesk.Takeoff.UI.Controls;
using Autodesk.Takeoff.UI.Forms.Toolbar;

namespace Autodesk.Takeoff.UI.Hotkey
{
    /// <summary>
    /// HotKeyManager used to manage Takeoff's hotkeys. This class listens to the global key events of the Takeoff instance,
    /// and passes them on to subscribers. 
    /// </summary>
    internal class HotkeyManager : IHotkeyManager
    {
        #region Fields

        private ITakeoffInstance mTakeoffInstance;
        private HotkeyProvider mHotkeyProvider;
        private IDictionary<Keys, Hotkey> mDicKeyHotkey;
    
        /// <summary>
        /// Set when a subscriber handled the last key down; the bar manager then cancels shortcuts
        /// for that key.
        /// </summary>
        private bool mlock = false;
        #endregion

        #region Events

        /// <summary>
        /// KeyDown event handler, which resides on HotkeyManager. 
        /// </summary>
        public event EventHandler<KeyEventArgs> HotkeyDown;

        /// <summary>
        /// KeyUp event handler, which resides on HotkeyManager. 
        /// </summary>
        public event EventHandler<KeyEventArgs> HotkeyUp;
        #endregion

        #region Constructor and Initialize
        internal HotkeyManager(ITakeoffInstance takeoffInstance, BarManager barManager)
        {
            mTakeoffInstance = takeoffInstance;
            barManager.ShortcutItemClick += new ShortcutItemClickEventHandler(barManager_ShortcutItemClick);
            takeoffInstance.GlobalKeyDown += new EventHandler<KeyEventArgs>(takeoffInstance_GlobalKeyDown);
            takeoffInstance.GlobalKeyUp += new EventHandler<KeyEventArgs>(takeoffInstance_GlobalKeyUp);

            mHotkeyProvider = new HotkeyProvider();
        }

        internal void BindBarButtonItem(BarButtonItem barButtonItem, string keyName)
        {
            // LoadHotkeys must run before binding, or mDicKeyHotkey is null. Only the first hotkey
            // with a matching name is bound.
            foreach (Hotkey hotkey in mDicKeyHotkey.Values)
            {
                if (hotkey.Name.Equals(keyName))
                {
                    hotkey.Button = barButtonItem;
                    break;
                }
            }
        }

        internal void AddChildButtonItem(UIRadioButton buttonItem, string keyName)
        {
            foreach (Hotkey hotkey in mDicKeyHotkey.Values)
            {
                if (hotkey.Name.Equals(keyName))
                {
                    hotkey.AddChild(buttonItem);
                    break;
                }
            }
        }

        #endregion

        #region Event Handlers
    
        /// <summary>
        /// Fires when the key is pressed down. Raises HotkeyDown, and if no subscriber handles the key
        /// and it corresponds to an active Takeoff hotkey, performs the next click of that hotkey. 
        /// </summary>
        /// <param name="sender">The object that triggers this event.</param>
        /// <param name="e">Event arguments of KeyDown</param>
        private void takeoffInstance_GlobalKeyDown(object sender, KeyEventArgs e)
        {
            // send the KeyDown to the HotkeyDown subscribers; mlock is cleared on every key down,
            // so with no subscribers, or none that handles the key, it stays cleared.
            mlock = false;
            if (HotkeyDown != null)
            {
                // A fresh args object lets the method read Handled as set only by subscribers.
                KeyEventArgs newArgs = new KeyEventArgs(e.KeyData);
                HotkeyDown(this, newArgs);
                if (newArgs.Handled)
                {
                    mlock = true;
                    return;
                }
            }

            // send the KeyDown to  specific object
            if (!mTakeoffInstance.BlockGlobalKeyboardEvents)
            {
                if (mTakeoffInstance == null || mTakeoffInstance.TakeoffCore == null || mTakeoffInstance.TakeoffCore.ToolsManager == null)
                    return;

                // if main window is not active, do not process key
                if (!mTakeoffInstance.TakeoffForm.IsActivated)
                    return;

                // Only unmodified keys trigger hotkeys, and only when the hotkey is active for the
                // current tool and has child buttons to cycle through.
                if (!e.Control && !e.Shift && !e.Alt
                    && mDicKeyHotkey.ContainsKey(e.KeyCode)
                    && mDicKeyHotkey[e.KeyCode].IsActive(mTakeoffInstance.TakeoffCore.ToolsManager.ActiveTool)
                    && mDicKeyHotkey[e.KeyCode].ChildCount > 0)
                {
                    mDicKeyHotkey[e.KeyCode].PerformNextClick();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Fires when the key is pressed up. Raises HotkeyUp for the subscribers. 
        /// </summary>
        /// <param name="sender">The object that triggers this event.</param>
        /// <param name="e">Event arguments of KeyUp</param>
        private void takeoffInstance_GlobalKeyUp(object sender, KeyEventArgs e)
        {
            // send the KeyUp to the HotkeyUp subscribers
            if (HotkeyUp != null)
            {
                KeyEventArgs newArgs = new KeyEventArgs(e.KeyData);
                HotkeyUp(this, newArgs);
                if (newArgs.Handled)
                {
                }
            }
        }

        /// <summary>
        /// Fires when one of the hotkey on the BarManager is fired. Cancels F1, and cancels any shortcut
        /// while global keyboard events are blocked or the last key down was handled by a subscriber. 
        /// </summary>
        /// <param name="sender">The object that triggers this event.</param>
        /// <param name="e">Arguments of ShortcutItemClick event.</param>
        private void barManager_ShortcutItemClick(object sender, ShortcutItemClickEventArgs e)
        {
            // F1 shortcuts are always cancelled here.
            if (e.Shortcut.Key == Keys.F1)
            {
                e.Cancel = true;
                return;
            }

            //When blocking Global Keyboard Events is enabled
            //Or an active textbox has KeyDown event handled( mlock == true),
            //then Hotkeys defined in this TakeoffInstance must be blocked.
            if (mTakeoffInstance.BlockGlobalKeyboardEvents || mlock)
            {
                e.Cancel = true;
            }
        }

        #endregion

        /// <summary>
        /// Load hotkeys from the hotkey provider.
        /// </summary>
        public void LoadHotkeys()
        {
            // Replaces the whole key map; bindings made earlier are lost if this is called again.
            mDicKeyHotkey = mHotkeyProvider.LoadHotkeys();
        }
    }
}
