/*
 * Presents a group of UIRadioButton items, keyed by identifier strings, as one bar button that
 * shows the caption, hint and glyph of the current item. AddItem registers a button and hooks its
 * Click, CheckedChanged and EnabledChanged events. Checking a button makes it current, unchecks
 * the other enabled buttons and runs the matching command through OnClick. Clicking the bar button
 * itself reruns the current item's command, looked up through the takeoff instance, so
 * SetTakeoffInstance must be called before any click. A lock flag stops OnClick from re-entering
 * when its own Checked change raises CheckedChanged again.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.Controls
{
    class GroupBarButtonItem : BarButtonItem
    {
        #region Fields
        /// <summary>
        /// Stays null until the first AddItem call.
        /// </summary>
        private string mCurrentItem = null;
        private Dictionary<string, UIRadioButton> mItemMap = new Dictionary<string, UIRadioButton>();
        private System.EventHandler mInvoked;
        private ITakeoffInstance mTakeoffInstance;
        /// <summary>
        /// Set only while OnClick runs, so nested OnClick calls return at once.
        /// </summary>
        bool mLock = false;
        #endregion

        #region Events
        public event System.EventHandler Invoked
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]add
            {
                mInvoked += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]remove
            {
                mInvoked -= value;
            }
        }
        #endregion
        #region Prpperties
        
        /// <summary>
        /// Once a non-null instance is stored, later calls are ignored.
        /// </summary>
        public void SetTakeoffInstance(ITakeoffInstance takeoffInstance)
        {
            if (this.mTakeoffInstance == null)
            {
                this.mTakeoffInstance = takeoffInstance;
            }
        }
        public string CurrentItem
        {
            get
            {
                return mCurrentItem;
            }
            set
            {
                // The value must be a key already added through AddItem, because the next lines
                // index mItemMap with it.
                if (mCurrentItem != value)
                {
                    mCurrentItem = value;
                    this.Caption = mItemMap[mCurrentItem].Identify;
                    this.Hint=this.Caption;
                    this.Glyph = mItemMap[mCurrentItem].Image;
                    UnCheckOtherButton(mCurrentItem); //UnCheck other to make sure all are from  3D group only has one on
                    if (mInvoked != null) mInvoked(this, new EventArgs());
                }
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// Each Checked change here can raise CheckedChanged on that button; button_CheckedChanged
        /// returns early for the buttons that become unchecked.
        /// </summary>
        private void UnCheckOtherButton(string CurrentItem)
        { 
             foreach(KeyValuePair<string,UIRadioButton> kvp in mItemMap)
             {

                if (kvp.Key == CurrentItem)
                {
                    kvp.Value.Checked = true;
                }
                else
                {
                    kvp.Value.Checked = false;
                }
             }

        }
        
        public void AddItem(string identify, UIRadioButton button)
        {
            // Empty identifiers and null buttons are silently skipped; re-adding an identifier
            // replaces its mapped button.
            if (identify == string.Empty || button == null)
            {
                return;
            }
            mItemMap[identify] = button;
            // The first item becomes current, so the bar button gets a caption and glyph at once.
            // This runs before the handlers below are attached, so that check does not reach
            // button_CheckedChanged.
            if (mItemMap.Count == 1)
            {
                //Make sure there is always some functions under the button
                CurrentItem = identify;
            }

            //register event
            button.Click += new System.EventHandler(this.button_Click);
            button.CheckedChanged += new System.EventHandler(this.button_CheckedChanged);
            button.EnabledChanged += new System.EventHandler(this.button_EnabledChanged);
            
        }

        /// <summary>
        /// The bar item's enabled state follows whichever button last changed Enabled, not all
        /// buttons together.
        /// </summary>
        private void button_EnabledChanged(object sender, System.EventArgs e)
        {
            UIRadioButton button = (sender as UIRadioButton);
            if (button != null)
            {
                if (!button.Enabled)
                {
                    this.Enabled = false;
                    return;
                }
                else
                {
                    this.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Reacts only when a button becomes checked: it finds the button's key by reference,
        /// unchecks other enabled buttons, makes it current, then runs its command via
        /// OnClick(null). Disabled buttons keep their checked state.
        /// </summary>
        private void button_CheckedChanged(object sender, System.EventArgs e)
        { 
            UIRadioButton button =(sender as UIRadioButton);
            if (button != null)
            {
                if (!button.Checked)
                {   
                    return;
                }
                
                Dictionary<string, UIRadioButton>.Enumerator enumerator = mItemMap.GetEnumerator();
                string identify = string.Empty;
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value == button)
                    {
                        identify = enumerator.Current.Key;
                    }
                    else
                    {
                        if (enumerator.Current.Value.Enabled)
                        {
                            if (enumerator.Current.Value.Checked)
                            {
                                enumerator.Current.Value.Checked = false;
                            }
                        }
                    }
                }

                this.CurrentItem = identify;
                this.OnClick(null);   
            }
        }

        /// <summary>
        /// Closes the dropdown as soon as one of the grouped buttons is clicked.
        /// </summary>
        private void button_Click(object sender, System.EventArgs e)
        {
            DropDownControl.HidePopup();
        }

        /// <summary>
        /// Runs the current item's command, closes the dropdown, raises Invoked and re-checks the
        /// current button before the base click handling.
        /// </summary>
        protected override void OnClick(BarItemLink link)
        {
            if (mLock)
                return;
            mLock = true;
            
            
                ACommand command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier(mCurrentItem);
                if (command != null)
                {
                    command.Execute();
                }
            DropDownControl.HidePopup();
            if (mInvoked != null) mInvoked(this, new EventArgs());
            // If the button had been unchecked, this raises CheckedChanged; the nested OnClick it
            // triggers returns early because mLock is still set.
            mItemMap[mCurrentItem].Checked = true;
            base.OnClick(link);
            mLock = false;
            
        }

        protected override void OnDoubleClick(BarItemLink link)
        {

            // For the zoom items a double-click also fits the view to the window; base.OnClick is
            // called rather than this.OnClick, so the current command is not rerun.
            if (mCurrentItem == "ZOOM" || mCurrentItem == "ZOOMRECT")
            {
                ACommand command = mTakeoffInstance.TakeoffCore.GetCommandByIdentifier("FITTOWINDOW"); 
                if (command != null)
                {
                    command.Execute();
                }
            }
            
            base.OnClick(link);
        }
        #endregion
    }
}
