/*
 * Holds one contextual toolbar layout: a read-only caption edit plus a dictionary of bar items
 * keyed by ContextualToolbarControlIdentify. Items registered through addToolbarItem start hidden.
 * showToolbar puts the caption and then the items onto a Bar in fixed groups. UpdateItem applies
 * ToolbarFormat messages that show or hide, enable, set a value, rename, or hide or show every
 * item. Messages for identifies that were never registered are ignored.
 */
using DevExpress.XtraBars;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.UI.Forms.Toolbar
{
    class ToolbarLayout
    {
        private string mName;

        private BarEditItem mCaption;
        private string mDefaultDisplayName;
        private RepositoryItemTextEdit mCaptionText;

        internal ToolbarLayout(string name, string displayName)
        {
            mName = name;
            mCaption = new BarEditItem();
            mCaptionText = new RepositoryItemTextEdit();
            // Together with the ReadOnly, borderless text edit below, this makes the caption
            // display-only.
            mCaption.CanOpenEdit = false;
            mCaption.Edit = mCaptionText;
            mDefaultDisplayName = displayName;
            mCaptionText.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            mCaptionText.ReadOnly = true;
            mCaptionText.AutoHeight = false;
            // Each identify can be registered only once. Dictionary.Add throws ArgumentException
            // on a duplicate key.
            mToolbarItemDic = new Dictionary<ContextualToolbarControlIdentify, BarItem>();
        }

        internal void showToolbar(Bar bar, int toolbarHeight)
        {
            // The caption is sized to the toolbar's height at a fixed width of 200. Its background
            // is copied from the bar so the borderless edit blends in.
            mCaption.EditHeight = toolbarHeight;
            mCaption.Width = 200;
            mCaptionText.Appearance.BackColor = bar.Appearance.BackColor;
            mCaptionText.Appearance.Options.UseBackColor = true;
            // Resets the caption to the default on every show. A name set through DisplayName is
            // therefore lost here, while a Caption format survives because it also updates the
            // default.
            mCaption.EditValue = mDefaultDisplayName;
            bar.AddItem(mCaption);
            if (mToolbarItemDic.Count > 0)
            {
                List<List<BarItem>> groups = GetBarItemGroups();
                if (groups.Count > 0)
                {
                    BarItemLink link1;
                    foreach (List<BarItem> item in groups)
                    {
                        // Empty groups are skipped, so they get no separator.
                        if (item.Count > 0)
                        {
                            // A blank BarEditItem with BeginGroup set serves as the visual divider
                            // in front of each group.
                            link1 = bar.AddItem(new BarEditItem());
                            link1.BeginGroup = true;
                            foreach (BarItem item1 in item)
                            {
                                bar.AddItem(item1);
                            }   
                        }
                    }
                }
            }

        }


        internal void addToolbarItem(BarItem item, ContextualToolbarControlIdentify identify)
        {
            mToolbarItemDic.Add(identify, item);
            // New items stay hidden until a Visable or ShowAll format reveals them.
            item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
        }


        internal void UpdateItem(ToolbarFormat format)
        {
            switch (format.Identify)
            {
                case ToolbarFormat.FormatIdentify.Visable:
                    // Value must box a bool. Any other type throws InvalidCastException.
                    SetItemVisible(format.ControlIdentify, (bool)format.Value);
                    break;
                case ToolbarFormat.FormatIdentify.Enabled:
                    SetItemEnable(format.ControlIdentify, (bool)format.Value);
                    break;
                case ToolbarFormat.FormatIdentify.Value:
                    // The dictionary only decides whether the identify belongs to this layout. The
                    // value itself is applied through ControlPool.
                    SetItemValue(format.ControlIdentify, format.Value);
                    break;
                case ToolbarFormat.FormatIdentify.Caption:
                    // Updates both the shown text and the default, so the new caption is kept on
                    // the next showToolbar.
                    mCaption.EditValue = (string)format.Value;
                    mDefaultDisplayName = (string)format.Value;
                    break;
                case ToolbarFormat.FormatIdentify.HideAll:
                    HideAll();
                    break;
                case ToolbarFormat.FormatIdentify.ShowAll:
                    ShowAll();
                    break;
                default:
                    break;
            }
        }
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Reads and writes the shown caption only. The setter leaves the default that showToolbar
        /// restores unchanged.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return mCaption.EditValue as string;
            }
            set
            {
                mCaption.EditValue = value;
            }
        }
        #region 属性和方法
        private Dictionary<ContextualToolbarControlIdentify, BarItem> mToolbarItemDic;
        /// <summary>
        /// 设置控件是否显示，ture显示，false是隐藏
        /// </summary>
        /// <param name="identify"></param>
        /// <param name="visible"></param>
        private void SetItemVisible(ContextualToolbarControlIdentify identify, bool visible)
        {
            if (mToolbarItemDic.ContainsKey(identify))
            {
                if (visible)
                {
                    mToolbarItemDic[identify].Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                }
                else
                {
                    mToolbarItemDic[identify].Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                }
            }
        }

        private void SetItemValue(ContextualToolbarControlIdentify identify, object value)
        {
            if (mToolbarItemDic.ContainsKey(identify))
            {
                ControlPool.SetValue(identify, value);
            }
        }

        private void SetItemEnable(ContextualToolbarControlIdentify identify, bool enabled)
        {
            if (mToolbarItemDic.ContainsKey(identify))
            {
                mToolbarItemDic[identify].Enabled = (enabled);
            }
        }

        private void HideAll()
        {
            foreach (KeyValuePair<ContextualToolbarControlIdentify, BarItem> item in mToolbarItemDic)
            {
                item.Value.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            }
        }

        private void ShowAll()
        {
            // The dictionary is created in the constructor, so it is never null here. An empty
            // dictionary simply does nothing.
            if (mToolbarItemDic != null && mToolbarItemDic.Count > 0)
            {
                foreach (KeyValuePair<ContextualToolbarControlIdentify, BarItem> item in mToolbarItemDic)
                {
                    item.Value.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                }
            }
        }

        /// <summary>
        /// Also returns true when no items are registered.
        /// </summary>
        private bool AllHidden()
        {
            foreach (KeyValuePair<ContextualToolbarControlIdentify, BarItem> item in mToolbarItemDic)
            {
                if (item.Value.Visibility != DevExpress.XtraBars.BarItemVisibility.Never)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// the sequence has inpact to user experience.
        /// </summary>
        /// <returns></returns>
        private List<List<BarItem>> GetBarItemGroups()
        {
            // Groups are returned in this order: yardage, items filter, class color, others,
            // walls. Wall items are tested before the catch-all but are placed last. For example,
            // registered WallHeaderEdit, ClassColorControl and some other identify show up as
            // color, then other, then wall.
            List<List<BarItem>> result = new List<List<BarItem>>();
            List<BarItem> area_length_volumeFill_fillPattern_barItems = new List<BarItem>();
            List<BarItem> object_colorControl_barItems = new List<BarItem>();
            List<BarItem> menusFilter_items_barItems = new List<BarItem>();
            List<BarItem> wallMenus_barItems = new List<BarItem>();
            List<BarItem> others_barItems = new List<BarItem>();
            // Within a group, items keep the dictionary's enumeration order.
            foreach (KeyValuePair<ContextualToolbarControlIdentify, BarItem> item in mToolbarItemDic)
            {
                if (item.Key == ContextualToolbarControlIdentify.YardageHeaderEdit || item.Key == ContextualToolbarControlIdentify.YardageHeaderImg)
                {
                    area_length_volumeFill_fillPattern_barItems.Add(item.Value);
                }
                else if (item.Key == ContextualToolbarControlIdentify.ItemsFilterEdit || item.Key == ContextualToolbarControlIdentify.ItemsFilterImg)
                {
                    menusFilter_items_barItems.Add(item.Value);
                }
                else if (item.Key == ContextualToolbarControlIdentify.ClassColorControl || item.Key == ContextualToolbarControlIdentify.ClassColorControlImg)
                {
                    object_colorControl_barItems.Add(item.Value);
                }
                else if (item.Key == ContextualToolbarControlIdentify.WallHeaderEdit ||
                 item.Key == ContextualToolbarControlIdentify.WallCentralImg ||
                 item.Key == ContextualToolbarControlIdentify.WallContinuousImg)
                {
                    wallMenus_barItems.Add(item.Value);
                }
                else
                {
                    others_barItems.Add(item.Value);
                }
            }
            result.Add(area_length_volumeFill_fillPattern_barItems);
            result.Add(menusFilter_items_barItems);
            result.Add(object_colorControl_barItems);
            result.Add(others_barItems);
            result.Add(wallMenus_barItems);
            return result;
        }
    }
}
