/*
 * Builds a context menu that lets the user show or hide tree-list columns, with one checkable item
 * per column. The constructor records two things for each known column: the mapping from its menu
 * text to its field name, and the column's visible index at that moment. Build adds items only for
 * columns the tree list actually has, then syncs each check mark with the column's current
 * visibility. Clicking an item flips its check and either hides the column or restores its saved
 * position, after which the visible columns are renumbered to follow their absolute order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.ContentBrowser.Properties;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Autodesk.Takeoff.ContentBrowser.UI.MenuFactory
{
    internal class ContentBrowserColumnSelectMenuBuilder : ContentBrowserMenuBuilderBase
    {
        #region Fields

        /// <summary>
        /// Maps menu text to the boxed VisibleIndex captured during construction, which is where a
        /// re-shown column goes back to. Only columns present in the tree list at that time get an
        /// entry.
        /// </summary>
        private Hashtable mSavedVisibleIndices;
        /// <summary>
        /// Maps menu text to column field name for all eleven columns, even those the tree list
        /// lacks. Add throws ArgumentException if two of the resource strings are equal.
        /// </summary>
        private Dictionary<string, string> mSavedRelationship;
        private readonly string TitleColumnName = Resources.STR_HCBNAME;
        private readonly string SizeColumnName = Resources.STR_HCBSIZE;
        private readonly string DescriptionColumnName = Resources.STR_HCBDESCRIPTION;
        private readonly string DateModifiedColumnName = Resources.STR_HCBDATEMODIFIED;
        private readonly string ScaleColumnName = Resources.STR_HCBSCALE;
        private readonly string TakeoffColumnName = Resources.STR_HCBTAKEOFF;
        private readonly string AuthorColumnName = Resources.STR_HCBAUTHOR;
        private readonly string AdditionColumnName = Resources.STR_HCBADDITION;
        private readonly string DeletionColumnName = Resources.STR_HCBDELETION;
        private readonly string UnitsColumnName = Resources.STR_HCBUNITS;
        private readonly string LegendColumnName = Resources.STR_HCBLEGEND;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The tree list must already hold its columns here, because their visible indices are read
        /// now. Both dictionaries are created before the SaveColumnIndex calls, which write into
        /// them.
        /// </summary>
        public ContentBrowserColumnSelectMenuBuilder(TreeList treeList)
            : base(treeList)
        {
            mSavedVisibleIndices = new Hashtable();
            mSavedRelationship = new Dictionary<string, string>();
            SaveColumnIndex(TitleColumnName, ContentBrowserColumns.TitleFieldName);
            SaveColumnIndex(SizeColumnName, ContentBrowserColumns.SizeFieldName);
            SaveColumnIndex(DescriptionColumnName, ContentBrowserColumns.DescriptionFieldName);
            SaveColumnIndex(DateModifiedColumnName, ContentBrowserColumns.DateModifiedFieldName);
            SaveColumnIndex(ScaleColumnName, ContentBrowserColumns.ScaleFieldName);
            SaveColumnIndex(TakeoffColumnName, ContentBrowserColumns.TakeoffFieldName);
            SaveColumnIndex(AuthorColumnName, ContentBrowserColumns.AuthorFieldName);
            SaveColumnIndex(AdditionColumnName, ContentBrowserColumns.AdditionFieldName);
            SaveColumnIndex(DeletionColumnName, ContentBrowserColumns.DeletionFieldName);
            SaveColumnIndex(UnitsColumnName, ContentBrowserColumns.UnitsFieldName);
            SaveColumnIndex(LegendColumnName, ContentBrowserColumns.LegendFieldName);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The title item is forced checked and disabled, so the title column cannot be hidden from
        /// this menu. Any other item is checked only when its column exists and has VisibleIndex
        /// &gt;= 0, since a hidden column has -1.
        /// </summary>
        protected override void CheckValidation()
        {
            foreach (ToolStripMenuItem item in ContextMenuStrip.Items)
            {
                if (item.Text == TitleColumnName)
                {
                    item.Checked = true;
                    item.Enabled = false;
                }
                else
                {
                    TreeListColumn column = CachedTreeList.Columns[mSavedRelationship[item.Text]];
                    if (column != null && column.VisibleIndex >= 0)
                    {
                        item.Checked = true;
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }
            }
        }

        public override ContextMenuStrip Build()
        {
            // Finding the title item means the items were already added, so later Build calls skip
            // adding and only refresh the check marks. The menu order set below differs from the
            // constructor's order.
            var titleMenuItem = ContextMenuStrip.Items[TitleColumnName] as ToolStripMenuItem;
            if (titleMenuItem == null)
            {
                AddValidatedMenuItem(TitleColumnName, TitleColumn_Click);
                AddValidatedMenuItem(TakeoffColumnName, TakeoffColumn_Click);
                AddValidatedMenuItem(LegendColumnName, LegendColumn_Click);
                AddValidatedMenuItem(DateModifiedColumnName, DateModifiedColumn_Click);
                AddValidatedMenuItem(AdditionColumnName, AdditionColumn_Click);
                AddValidatedMenuItem(DeletionColumnName, DeletionColumn_Click);
                AddValidatedMenuItem(SizeColumnName, SizeColumn_Click);
                AddValidatedMenuItem(ScaleColumnName, ScaleColumn_Click);
                AddValidatedMenuItem(UnitsColumnName, UnitsColumn_Click);
                AddValidatedMenuItem(AuthorColumnName, AuthorColumn_Click);
                AddValidatedMenuItem(DescriptionColumnName, DescriptionColumn_Click);
            }

            CheckValidation();
            return ContextMenuStrip;
        }

        /// <summary>
        /// Left empty because the title item is always disabled, so this handler has nothing to
        /// toggle.
        /// </summary>
        private void TitleColumn_Click(object sender, EventArgs e)
        {
        }

        private void TakeoffColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(TakeoffColumnName);
        }

        private void LegendColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(LegendColumnName);
        }

        private void DateModifiedColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(DateModifiedColumnName);
        }

        private void AdditionColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(AdditionColumnName);
        }

        private void DeletionColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(DeletionColumnName);
        }

        private void SizeColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(SizeColumnName);
        }

        private void ScaleColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(ScaleColumnName);
        }

        private void UnitsColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(UnitsColumnName);
        }

        private void AuthorColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(AuthorColumnName);
        }

        private void DescriptionColumn_Click(object sender, EventArgs e)
        {
            SetColumnVisibleIndex(DescriptionColumnName);
        }

        /// <summary>
        /// Example: Size was hidden when the builder was made (saved index -1) and has
        /// AbsoluteIndex 3. Checking it assigns -1, falls back to 3, then ReorderColumns aligns
        /// every visible column. Unchecking always sets -1.
        /// </summary>
        private void SetColumnVisibleIndex(string columnName)
        {
            var itemToSet = ContextMenuStrip.Items[columnName] as ToolStripMenuItem;
            if (itemToSet != null)
            {
                itemToSet.Checked = !itemToSet.Checked;
                TreeListColumn column = CachedTreeList.Columns[mSavedRelationship[columnName]];
                if (itemToSet.Checked)
                {
                    column.VisibleIndex = (int)mSavedVisibleIndices[columnName];
                    if (column.VisibleIndex < 0)
                    {
                        column.VisibleIndex = column.AbsoluteIndex;
                    }

                    ReorderColumns();
                }
                else
                {
                    column.VisibleIndex = -1;
                }
            }

            // Scrolls the tree list back to its left edge after every toggle, including when no
            // matching item is found.
            CachedTreeList.LeftCoord = 0;
        }

        /// <summary>
        /// Returns true when the tree list has a column with the mapped field name, treating a null
        /// lookup as absent. The name must already be registered by SaveColumnIndex, or the
        /// dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private bool ValidateColumn(string columnName)
        {
            if (CachedTreeList.Columns[mSavedRelationship[columnName]] != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Store column's original VisibleIndex and also the relationship between menu text and column field name.
        /// </summary>
        private void SaveColumnIndex(string columnName, string fieldName)
        {
            // The mapping is added before ValidateColumn runs because ValidateColumn reads it.
            mSavedRelationship.Add(columnName, fieldName);
            if (ValidateColumn(columnName))
            {
                mSavedVisibleIndices.Add(columnName, CachedTreeList.Columns[fieldName].VisibleIndex);
            }
        }

        private void AddValidatedMenuItem(string columnName, EventHandler OnClick)
        {
            // A column the tree list lacks gets no menu item, so its click handler and saved index
            // are never used.
            if (ValidateColumn(columnName))
            {
                ContextMenuStrip.AddMenuItem(columnName, OnClick);
            }
        }

        /// <summary>
        /// Adjust VisibleIndex property of the visible columns to match their absolute order.
        /// </summary>
        private void ReorderColumns()
        {
            // Hidden columns keep -1. Example: visible columns with absolute indices 0, 2 and 5
            // receive VisibleIndex 0, 2 and 5, so on-screen order follows absolute order.
            foreach (TreeListColumn column in CachedTreeList.Columns)
            {
                if (column.VisibleIndex >= 0)
                {
                    column.VisibleIndex = column.AbsoluteIndex;
                }
            }
        }

        #endregion Methods
    }
}
