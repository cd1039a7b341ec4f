/*
 * Ties one shortcut key to an ordered group of radio buttons and a bar button. Setting Button
 * installs the key as that item's shortcut. IsActive reports whether the key applies to a given
 * tool. PerformNextClick clicks the button after the checked one, wrapping around, in the order
 * that AddChild added them.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.UI.Controls;
using DevExpress.XtraBars;
using System.Windows.Forms;

namespace Autodesk.Takeoff.UI.Hotkey
{
    class Hotkey
    {
        private string mName;
        private Keys mKey;
        private BarButtonItem mBarButtonItem;
        private List<UIRadioButton> mListChild = new List<UIRadioButton>();
        private List<string> mReleventTools = new List<string>();
        /// <summary>
        /// The tool names are copied into the object's own list, so later changes to the array do
        /// not affect IsActive. A null array throws in the foreach.
        /// </summary>
        internal Hotkey(Keys hotKey, string name, String[] releventTools)
        {
            this.mKey = hotKey;
            this.mName = name;
            foreach (string s in releventTools)
            {
                mReleventTools.Add(s);
            }
        }

        internal string Name
        {
            get { return mName; }
        }

        internal int ChildCount
        {
            get { return mListChild.Count; }
        }

        internal bool IsActive(string activeTool)
        {
            if (mReleventTools.Contains(activeTool))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// If no child is checked, nothing is clicked. Only the first checked child found counts.
        /// </summary>
        internal void PerformNextClick()
        {
            foreach (UIRadioButton item in mListChild)
            {
                if (item.Checked)
                {
                    GetNextItem(item).DoClick();
                    return;
                }
            }
        }
        internal void AddChild(UIRadioButton button)
        {
            mListChild.Add(button);
        }

        internal BarButtonItem Button
        {
            set
            {
                mBarButtonItem = value;
                mBarButtonItem.ItemShortcut = new BarShortcut(mKey);
            }
        }

        /// <summary>
        /// For example, with three children, a checked child at index 2 wraps to index 0, and one
        /// at index 0 moves to index 1.
        /// </summary>
        private UIRadioButton GetNextItem(UIRadioButton item)
        {
            int index = mListChild.IndexOf(item);
            if (index != mListChild.Count - 1)
            {
                return mListChild[index + 1];
            }
            return mListChild[0];
        }
    }
}
