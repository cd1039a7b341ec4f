using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.EventArg;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl
{
    /// <summary>
    /// This class defines the behavior of takeoff object, item, group list.
    /// It handles the selection of the list nodes and the name validation of the edited nodes.
    /// It also exposes the SelectedNodesChanged event to outside.
    /// </summary>
    public abstract class ACommonTreeList : DevExpress.XtraTreeList.TreeList
    {
        #region events

        /// <summary>
        /// Event raised when the selected nodes are changed
        /// </summary>
        public event EventHandler<SelectedNodesChangedEventArgs> SelectedNodesChanged;

        #endregion

        #region fields

        /// <summary>
        /// mCurrentTopIndex - To demostrate where previous topindex is after you refresh the info
        /// </summary>
        protected int mCurrentTopIndex;

        /// <summary>
        /// mInstance - takeoff instance
        /// </summary>
        protected ITakeoffInstance mInstance;

        /// <summary>
        /// mPreSelection - For keep track the selectin before selection is change
        /// </summary>
        protected IList<CommonTreeListNode> mPreSelection = new List<CommonTreeListNode>();

        #endregion

        #region constructors

        /// <summary>
        /// Constructor 
        /// </summary>
        protected ACommonTreeList(ITakeoffInstance instance)
            : base()
        {
            mInstance = instance;
            mCurrentTopIndex = 0;
            // MoveOnEdit is set to false so that editing a cell does not move the focus.
            this.OptionsBehavior.MoveOnEdit = false;
            ColumnWidthChanged += new ColumnChangedEventHandler(ACommonTreeList_ColumnWidthChanged);
        }

        #endregion

        #region common eventhandler

        private void ACommonTreeList_ColumnWidthChanged(object sender, ColumnChangedEventArgs e)
        {
            if (Columns.Count > 0 && Columns[0].AbsoluteIndex == 0 && Columns[0].Width < Columns[0].MinWidth /*this is only for protecting image*/ + this.RowHeight)
            {
                // Widening to MinWidth plus one row height plus 4 px keeps the first column wide
                // enough for the node image and a margin. Because the new width is above the
                // threshold in the check, setting it here cannot satisfy the condition again when
                // the event fires for this change.
                Columns[0].Width = Columns[0].MinWidth + this.RowHeight + 4;
            }
        }

        #endregion

        #region public method/properties

        /// <summary>
        /// Handles the Delete button keydown event
        /// </summary>
        /// <param name="e"></param>
        public void EditDeleteKeyDownHandler(KeyEventArgs e)
        {
            HandleDeleteInEditor(e);
        }

        /// <summary>
        /// Add node to tree list
        /// </summary>
        /// <param name="nodeID">node id</param>
        /// <param name="objects">data</param>
        /// <returns>new node</returns>
        public CommonTreeListNode AddNode(int nodeID, Object[] objects)
        {
            return (CommonTreeListNode)AppendNode(objects, nodeID);
        }

        /// <summary>
        /// Add a node to preSelection list
        /// </summary>
        /// <param name="node"></param>
        public void AddToPreSelection(CommonTreeListNode node)
        {
            // Only nodes that are currently selected are recorded; a null node is ignored.
            if (node != null && node.Selected)
            {
                mPreSelection.Add(node);
            }
        }

        /// <summary>
        /// Clears all node of preSelection list
        /// </summary>
        public void ClearPreSelection()
        {
            mPreSelection?.Clear();
        }

        /// <summary>
        /// Set/Get Font of the overall list. This will also update RowHeight and ColumnPanelRowHeight.
        /// </summary>
        public Font RowFont
        {
            set
            {
                Appearance.Row.Font = value;
                Appearance.HeaderPanel.Font = value;
                // The row height must be recalculated after the font is set, because it is
                // measured from Appearance.Row.Font.
                RowHeight = GetTreeListRowHeight(this);
                // The header row is kept 2 px taller than the data rows.
                ColumnPanelRowHeight = RowHeight + 2;
            }
        }

        /// <summary>
        /// Set/Get current top row index of visible items
        /// </summary>
        public int CurrentTopIndex
        {
            get
            {
                return mCurrentTopIndex;
            }
            set
            {
                mCurrentTopIndex = value;
            }
        }
        #endregion

        #region protected methods

        protected override int CalcColumnBestWidth(TreeListColumn column)
        {
            int tempWidth = base.CalcColumnBestWidth(column);
            if (column.Name == "Description")
            {
                //reserve for the margin between cells, e.g. columns
                tempWidth += this.RowHeight + 8;
            }

            return tempWidth;
        }

        /// <summary>
        /// Overrided CreateNode method to create a CommonTreeListNode
        /// </summary>
        /// <param name="nodeID"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        protected override TreeListNode CreateNode(int nodeID, TreeListNodes owner)
        {
            return new CommonTreeListNode(nodeID, owner);
        }

        /// <summary>
        /// Message the Error Provider , make sure that it follows Error Provider rules
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Can show message, hence validate should run.
            if (!ErrMsgReporter.CanShowExcliamMsgBox)
            {
                e.Cancel = true;
                return;
            }

            base.OnValidating(e);
        }

        /// <summary>
        /// Received the notification that a key is down.
        /// </summary>
        /// <param name="e"></param>
        /// <delegate_description> This is used to track the selection change when moving up or down.</delegate_description>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == Keys.Delete)
            {
                OnDeleteKeyDown(e);
            }

            // Up and Down are wrapped so the selection before the move is kept and compared with
            // the selection after it. The event is raised only if the two differ.
            if (e.KeyData == Keys.Up || e.KeyData == Keys.Down)
            {
                this.SaveCurrentSelection();
                base.OnKeyDown(e);
                this.SendSelectedNodesChangedNotification();
                Focus();
                return;
            }

            // Escape is not passed to the base tree list, so the base handling of that key never
            // runs here. Every other key still goes through the base handler.
            if (e.KeyCode != Keys.Escape)
            {
                base.OnKeyDown(e);
            }

            // Ensures that the control has focus to track key events after any key is pressed.
            Focus();
        }

        protected override bool OnBeforeChangeExpanded(TreeListNode node, bool newVal)
        {
            if (Columns.Count > 0 && Columns[0].AbsoluteIndex == 0 && Columns[0].Width < Columns[0].MinWidth + 30)
            {
                Columns[0].Width = Columns[0].MinWidth + 30;
            }
            return base.OnBeforeChangeExpanded(node, newVal);
        }

        protected Color GetCellTextColor(TreeListNode node)
        {
            if (node != null && node.Selected)
            {
                return TakeoffUISettings.Colors.HighlightText;
            }
            else
            {
                return TakeoffUISettings.Colors.Text;
            }
        }

        protected bool ObjectNodeIsPartiallySelected(TreeListNode node)
        {
            bool ret = false;

            CommonTreeListNode commonNode = node as CommonTreeListNode;
            if (commonNode == null)
            {
                return ret;
            }

            ITakeoffItem item = commonNode.TakeoffEntity as ITakeoffItem;
            if (item == null || item.Selected)
            {
                return ret;
            }

            // An item that is not selected itself counts as partially selected when any selected
            // entity has that item as its direct parent. Items that are selected return false.
            System.Collections.ObjectModel.ReadOnlyCollection<ITakeoffEntity> selection = mInstance.TakeoffCore.SelectionSet.SelectedEntity;
            foreach (ITakeoffEntity entity in selection)
            {
                if (item == entity.Parent)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }

        protected virtual void HandleDeleteInEditor(KeyEventArgs e)
        {
            // Inside an active text editor, a plain Delete removes the selected text if there is
            // any. Otherwise it removes the single character after the caret. At the end of the
            // text it is marked handled anyway, so the tree never gets the key.
            if (e.KeyCode == Keys.Delete && !e.Shift && !e.Control)
            {
                if (ActiveEditor != null)
                {
                    TextEdit editor = ActiveEditor as TextEdit;
                    if (editor == null)
                        return;

                    if (!string.IsNullOrEmpty(editor.SelectedText))
                    {
                        editor.SelectedText = string.Empty;
                        e.Handled = true;
                    }
                    else if (editor.SelectionStart < editor.Text.Length)
                    {
                        editor.SelectionLength = 1;
                        editor.SelectedText = string.Empty;
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// save current selection to preSelection
        /// </summary>
        protected void SaveCurrentSelection()
        {
            mPreSelection.Clear();
            foreach (CommonTreeListNode node in Selection)
            {
                mPreSelection.Add(node);
            }
        }

        protected bool IsSelectionChanged(IList<CommonTreeListNode> preSelection, IList<CommonTreeListNode> currentSelection)
        {
            // The lists are compared by count and then in order, item by item, using reference
            // equality. The same nodes in a different order count as a change.
            if (preSelection.Count != currentSelection.Count)
            {
                return true;
            }

            for (int i = 0; i < preSelection.Count; i++)
            {
                if (preSelection[i] != currentSelection[i])
                {
                    return true;
                }
            }

            return false;
        }

        protected void SendSelectedNodesChangedNotification()
        {
            IList<ITakeoffEntity> curTreeSelection = new List<ITakeoffEntity>();
            IList<CommonTreeListNode> curSelection = new List<CommonTreeListNode>();

            foreach (CommonTreeListNode selectedNode in this.Selection)
            {
                // Nodes without a TakeoffEntity are left out of the entity list but still count
                // toward the node comparison.
                if (selectedNode.TakeoffEntity != null)
                {
                    curTreeSelection.Add(selectedNode.TakeoffEntity);
                }
                curSelection.Add(selectedNode);
            }
            // mPreSelection is passed as it is, not copied, so a later call to
            // SaveCurrentSelection or ClearPreSelection also changes the list that handlers
            // received.
            if (IsSelectionChanged(mPreSelection, curSelection))
            {
                SelectedNodesChangedEventArgs eventArgs = new SelectedNodesChangedEventArgs(mPreSelection, curSelection);
                OnSelectedNodesChanged(eventArgs);
            }
        }

        protected bool DoValidate(object sourceObject)
        {
            bool ret = false;

            string curName = sourceObject as string;
            CommonTreeListNode focusedNode = this.FocusedNode as CommonTreeListNode;

            // If there is no focused entity node, or the value is not a string, validation fails.
            if (focusedNode == null || focusedNode.TakeoffEntity == null || curName == null)
            {
                return ret;
            }

            IList<string> comparedList = null;
            switch (FocusedColumn.Name)
            {
                case "WBS":
                    comparedList = GetCompareWBSList(focusedNode);
                    break;
                case "Description":
                    comparedList = GetCompareNameList(focusedNode);
                    break;
                // Columns other than WBS and Description are not name-checked and always pass.
                default:
                    return true;
            }

            /// Check WBS and Descripation, getting the type info
            ITakeoffEntity entity = focusedNode.TakeoffEntity;
            // If the entity is none of group, item or object, it is validated as
            // NameType.Undefined.
            NameType nameType = NameType.Undefined;

            if (entity is ITakeoffGroup)
            {
                nameType = NameType.Group;
            }
            else if (entity is ITakeoffItem)
            {
                nameType = NameType.Item;
            }
            else if (entity is ITakeoffObject)
            {
                nameType = NameType.Object;
            }

            //Validate the name
            ret = EntityNameValidator.CheckName(curName, comparedList, nameType);
            // This assignment changes only the local parameter; the caller never sees it.
            sourceObject = curName;

            return ret;
        }

        protected string ClipTooltipString(string tooltipString)
        {
            if (string.IsNullOrEmpty(tooltipString))
            {
                return tooltipString;
            }

            // Leading and trailing newlines are removed first, so a string made only of newlines
            // comes back empty rather than being clipped.
            tooltipString = tooltipString.Trim('\n');

            if (string.IsNullOrEmpty(tooltipString))
            {
                return tooltipString;
            }

            // Tooltips of 500 characters or more are cut to 497 and then given "...", so the
            // result is always exactly 500 characters long. For example, a 620-character string
            // becomes 497 characters plus "...".
            if (tooltipString.Length >= 500)
            {
                // Keep the first 497 characters;
                tooltipString = tooltipString.Remove(497);
                tooltipString = tooltipString + "...";
            }

            return tooltipString;
        }

        /// <summary>
        /// Fire the event for SelectedNodesChanged
        /// </summary>
        /// <param name="e">selection changed event data</param>
        protected void OnSelectedNodesChanged(SelectedNodesChangedEventArgs e)
        {
            if (SelectedNodesChanged != null)
            {
                SelectedNodesChanged(this, e);
            }
        }

        /// <summary>
        /// Called when the delete key is down.
        /// </summary>
        /// <param name="e">key down event data</param>
        protected void OnDeleteKeyDown(EventArgs e)
        {
            //This function shouldnt do anything any more.
        }

        /// <summary>
        /// Returns a list of wbs names that should compared upon.
        /// </summary>
        /// <param name="editingNode"></param>
        /// <returns></returns>
        protected virtual IList<string> GetCompareWBSList(CommonTreeListNode editingNode)
        {
            /// Default if to return empty string.
            IList<string> wblList = new List<string>();
            // Entities with no parent have no siblings to compare against, so an empty list is
            // returned.
            if (editingNode == null || editingNode.TakeoffEntity == null || editingNode.TakeoffEntity.Parent == null)
            {
                return wblList;
            }

            /// Else, return the other nodes' WBS names.
            IEnumerable<ITakeoffEntity> entityList = (editingNode.TakeoffEntity.Parent).Children;
            foreach (ITakeoffEntity item in entityList)
            {
                // The entity being edited is skipped, so keeping its current WBS is not seen as a
                // duplicate.
                if (item == null || item == editingNode.TakeoffEntity)
                {
                    continue;
                }
                wblList.Add(item.WBS);
            }
            return wblList;
        }

        /// <summary>
        /// Returns a list of Name names that should compared upon.
        /// </summary>
        /// <param name="editingNode"></param>
        /// <returns></returns>
        protected virtual IList<string> GetCompareNameList(CommonTreeListNode editingNode)
        {
            /// Default if to return empty string.
            IList<string> NameList = new List<string>();
            if (editingNode == null || editingNode.TakeoffEntity == null || editingNode.TakeoffEntity.Parent == null)
            {
                return NameList;
            }

            /// Else, return the other nodes' names.
            IEnumerable<ITakeoffEntity> entityList = (editingNode.TakeoffEntity.Parent).Children;
            foreach (ITakeoffEntity item in entityList)
            {
                // The entity being edited is skipped, so keeping its current name is not seen as a
                // duplicate.
                if (item == null || item == editingNode.TakeoffEntity)
                {
                    continue;
                }
                NameList.Add(item.Name);
            }
            return NameList;
        }

        /// <summary>
        /// Deselect children nodes when parent node are selected
        /// </summary>
        protected virtual void DeselectChildren()
        {
            // Check if there are elements in the Selection
            if (Selection == null || Selection.Count == 0)
            {
                return;
            }

            int curCount = Selection.Count;

            // Only neighbouring pairs in Selection are compared. Each pair stops at curCount - 1,
            // so a selection with one node does nothing.
            for (int i = 0; i < curCount - 1; i++)
            {
                TreeListNode deSelectedNode = null;
                if (Selection[i].HasAsParent(Selection[i + 1]))
                {
                    deSelectedNode = Selection[i];
                }
                if (Selection[i + 1].HasAsParent(Selection[i]))
                {
                    deSelectedNode = Selection[i + 1];
                }

                // Just do the deselect if there are two selected nodes and one is the parent of another.
                if (deSelectedNode != null)
                {
                    deSelectedNode.Selected = false;
                    // When a nested node is dropped, its selected siblings are also deselected
                    // along with any selected nodes beneath them. The parent of the deselected
                    // node always exists here, because HasAsParent matched it against another
                    // node.
                    foreach (TreeListNode node in deSelectedNode.ParentNode.Nodes)
                    {
                        if (node.Selected)
                        {
                            node.Selected = false;
                            UnSelectChildrenUnderNode(node);
                        }
                    }
                    curCount = Selection.Count;
                    // Selection changes after nodes are deselected, so the scan restarts from the
                    // first pair. The loop's increment turns -1 into 0, and curCount is refreshed
                    // so the bound matches the smaller selection.
                    i = -1; //reset to search again
                }
            }
        }

        /// <summary>
        /// Grand the answer for the question "Does a select node have ancetor been selected?"
        /// </summary>
        /// <param name="node">node beed checked</param>
        /// <returns>true the select node have ancetor selected, false has not</returns>
        protected virtual bool IsAncetorSelected(TreeListNode node)
        {
            // A null node is treated as having a selected ancestor.
            if (node == null)
            {
                return true;
            }

            if (node.ParentNode == null)
            {
                return false;
            }

            // The walk stops at the nearest selected ancestor; root nodes return false.
            if ((node.ParentNode != null) && (node.ParentNode.Selected))
            {
                return true;
            }

            return IsAncetorSelected(node.ParentNode);
        }

        /// <summary>
        /// Deselect the ancestor node of check node if ancestor node be selected
        /// </summary>
        /// <param name="node">node being checked</param>
        protected virtual void DeselectAncestor(TreeListNode node)
        {
            if (node == null || node.ParentNode == null)
            {
                return;
            }

            // Every ancestor up to the root is deselected, whether or not it was selected.
            node.ParentNode.Selected = false;
            DeselectAncestor(node.ParentNode);
            return;
        }

        /// <summary>
        /// Remove the selection status of all descedant node of a node
        /// </summary>
        /// <param name="node">node being checked</param>
        protected virtual void DeselectDescendant(TreeListNode node)
        {
            if (node == null)
            {
                return;
            }

            foreach (TreeListNode childNode in node.Nodes)
            {
                childNode.Selected = false;
                DeselectDescendant(childNode);
            }
            return;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Deselect children nodes when parent node are selected under folder node
        /// </summary>
        private void UnSelectChildrenUnderNode(TreeListNode node)
        {
            if (node == null)
            {
                return;
            }
            foreach (TreeListNode childnode in node.Nodes)
            {
                // The walk only goes down through selected nodes. A selected node that sits under
                // an unselected one is not reached.
                if (childnode.Selected)
                {
                    childnode.Selected = false;
                    UnSelectChildrenUnderNode(childnode);
                }
            }
        }

        /// <summary>
        /// Check if the given entity is on root level
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private bool EntityIsOnRootLevel(ITakeoffEntity entity)
        {
            if (entity == null)
            {
                return false;
            }

            // Root level means the entity's parent has no parent itself.
            if ((entity.Parent != null) && (entity.Parent.Parent == null))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Utility method to get the RowHeight of the passed-in treeList.
        /// </summary>
        /// <param name="treeList"></param>
        /// <returns></returns>
        private int GetTreeListRowHeight(DevExpress.XtraTreeList.TreeList treeList)
        {
            int ret = -1;
            using (Graphics g = treeList.CreateGraphics())
            {
                // The row height is the measured height of "M" in the row font plus 4 px of
                // padding. For example, a 15 px glyph height gives a 19 px row.
                ret = Convert.ToInt32(g.MeasureString("M", treeList.Appearance.Row.Font).Height + 4);
            }
            return ret;
        }

        #endregion
    }
}
