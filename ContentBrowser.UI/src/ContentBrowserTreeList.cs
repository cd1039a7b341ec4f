namespace Autodesk.Takeoff.ContentBrowser.UI
{
    #region Using directives
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Interfaces.Data;
    using Autodesk.Takeoff.Common.Interfaces.Documents;
    using Autodesk.Takeoff.ContentBrowser.Properties;
    using Autodesk.Takeoff.ContentBrowser.UI.MenuFactory;
    using Autodesk.Takeoff.ContentBrowser.UI.PropertiesDialogs;
    using Autodesk.Takeoff.ContentBrowser.UI.ViewFactory;
    using Autodesk.Takeoff.ContentBrowser.UI.VisitorSeries;
    using Autodesk.Takeoff.Core.CommandHandlers;
    using Autodesk.Takeoff.Utilities.UOM;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.ViewInfo;
    #endregion

    /// <summary>
    /// The tree list of the content browser: its nodes are ContentBrowserTreeListNodes whose Tag is a document
    /// element or a comparison. The visitors add its behaviours and the views draw it. It changes the documents
    /// only through the core's commands, and shows the change when the core's events come back.
    /// </summary>
    public class ContentBrowserTreeList : TreeList
    {
        #region Fields

        private readonly VisitorFactory mVisitorFactory;
        private readonly ContentBrowserViewFactory mViewFactory;
        private readonly ContentBrowserTreeListClipboard mClipboard;
        private readonly Dictionary<MenuType, IContextMenuBuilder> mMenuBuilders = new Dictionary<MenuType, IContextMenuBuilder>();
        private bool mIsBuildingNodes;

        #endregion

        /// <summary>
        /// Creates an empty tree list with its visitors, views and clipboard; the colours are those of a light
        /// selection with dark text.
        /// </summary>
        public ContentBrowserTreeList()
        {
            mVisitorFactory = new VisitorFactory(this);
            mViewFactory = new ContentBrowserViewFactory(this);
            mViewFactory.ViewChanged += mViewFactory_ViewChanged;
            mClipboard = new ContentBrowserTreeListClipboard(this);
            CellBackColor = Color.White;
            SelectedBackColor = Color.FromArgb(204, 232, 255);
            FocusedForeColor = Color.Black;
            SelectedForeColor = Color.Black;
            PlainForeColor = Color.Black;
        }

        #region Events

        /// <summary>Raised when the view changed.</summary>
        public event EventHandler<ViewChangedEventArgs> ViewChanged;
        /// <summary>Raised when all nodes were cleared, before a new document tree is filled in.</summary>
        public event EventHandler RootChanged;
        /// <summary>Raised when nodes were filled in from the documents.</summary>
        public event EventHandler DataReplaced;
        /// <summary>Raised after the tree list painted, for the visitors to paint over it.</summary>
        public event PaintEventHandler Painted;
        /// <summary>Raised after the tree list handled a mouse press.</summary>
        public event MouseEventHandler MouseDownFired;
        /// <summary>Raised after the tree list handled a mouse release.</summary>
        public event MouseEventHandler MouseUpFired;
        /// <summary>Raised after the tree list handled a click.</summary>
        public event MouseEventHandler NodeMouseClicked;

        #endregion

        #region Properties

        /// <summary>The program whose documents are shown.</summary>
        public ITakeoffInstance TakeoffInstance { get; set; }

        /// <summary>The view the nodes are drawn in; a new view fits the columns to itself.</summary>
        public DocumentViewType View
        {
            get { return mViewFactory.View; }
            set
            {
                mViewFactory.View = value;
                BestFitColumns(false);
            }
        }

        /// <summary>The node of the section shown in the viewer; null when there is none.</summary>
        public TreeListNode ActivatedNode
        {
            get { return DocumentManager == null ? null : FindNode(DocumentManager.ActivatedSection); }
        }

        /// <summary>Whether a section is being activated.</summary>
        public bool BusyOperation { get; set; }

        /// <summary>The drawing unit that every sheet takes when the project default is on.</summary>
        public UnitOfMeasurement DefaultUnits { get; set; }

        /// <summary>Whether documents can be worked on: a project is open and no activation is going on.</summary>
        public bool IsReady
        {
            get { return DocumentManager != null && !BusyOperation; }
        }

        /// <summary>Whether the nodes are being filled in anew.</summary>
        public bool IsBuildingNodes
        {
            get { return mIsBuildingNodes; }
        }

        /// <summary>Cuts, copies and pastes the selected documents.</summary>
        public ContentBrowserTreeListClipboard Clipboard
        {
            get { return mClipboard; }
        }

        /// <summary>The background of the cells.</summary>
        public Color CellBackColor { get; set; }
        /// <summary>The background of the titles of selected nodes.</summary>
        public Color SelectedBackColor { get; set; }
        /// <summary>The text of the focused node's title.</summary>
        public Color FocusedForeColor { get; set; }
        /// <summary>The text of the titles of selected nodes.</summary>
        public Color SelectedForeColor { get; set; }
        /// <summary>The text of the other cells.</summary>
        public Color PlainForeColor { get; set; }

        private IDocumentManager DocumentManager
        {
            get { return TakeoffInstance == null || TakeoffInstance.ActiveProject == null ? null : TakeoffInstance.ActiveProject.DocumentManager; }
        }

        private ITakeoffCommandsManager Commands
        {
            get { return TakeoffInstance.TakeoffCore.TakeoffCommandsManager; }
        }

        #endregion

        #region Visitors and columns

        /// <summary>Fills the nodes from the documents from now on: applies the data filler.</summary>
        public void InitializeInnerData()
        {
            ApplyVisitor(VisitorIdentifier.DataFiller);
        }

        /// <summary>Adds the behaviour of the visitor.</summary>
        public void ApplyVisitor(VisitorIdentifier visitorID)
        {
            mVisitorFactory.ApplyVisitor(visitorID);
        }

        /// <summary>Takes the behaviour of the visitor off.</summary>
        public void ReleaseVisitor(VisitorIdentifier visitorID)
        {
            mVisitorFactory.ReleaseVisitor(visitorID);
        }

        /// <summary>
        /// Adds a column of the field, shown at the end when visible. Only the title column can be focused and
        /// edited, so the rename editor always opens on the title.
        /// </summary>
        public TreeListColumn AppendColumn(string caption, string fieldName, bool visible)
        {
            TreeListColumn column = Columns.Add();
            column.Caption = caption;
            column.FieldName = fieldName;
            column.Name = fieldName;
            bool title = fieldName == ContentBrowserColumns.TitleFieldName;
            column.OptionsColumn.AllowFocus = title;
            column.OptionsColumn.AllowEdit = title;
            column.VisibleIndex = visible ? VisibleColumns.Count : -1;
            if (title && FocusedColumn == null)
            {
                FocusedColumn = column;
            }
            return column;
        }

        #endregion

        #region Nodes

        /// <summary>Removes all nodes; the nodes are being built until RaiseDataReplaced. Raises RootChanged.</summary>
        public new void ClearNodes()
        {
            mIsBuildingNodes = true;
            base.ClearNodes();
            if (RootChanged != null)
            {
                RootChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Tells that the nodes were filled in from the documents; raises DataReplaced.</summary>
        public void RaiseDataReplaced()
        {
            mIsBuildingNodes = false;
            if (DataReplaced != null)
            {
                DataReplaced(this, EventArgs.Empty);
            }
        }

        /// <summary>The node whose Tag is the object (a document element or a comparison); null if there is none.</summary>
        public TreeListNode FindNode(object tag)
        {
            if (tag != null)
            {
                foreach (TreeListNode node in AllNodes(Nodes))
                {
                    if (tag.Equals(node.Tag))
                    {
                        return node;
                    }
                }
            }
            return null;
        }

        /// <summary>The sheets and rasters of all nodes.</summary>
        public IList<ISheetSection> GetSections()
        {
            List<ISheetSection> sections = new List<ISheetSection>();
            foreach (TreeListNode node in AllNodes(Nodes))
            {
                if (node.Tag is ISheetSection)
                {
                    sections.Add((ISheetSection)node.Tag);
                }
            }
            return sections;
        }

        /// <summary>The selected nodes that are not under another selected node, in the order of selection.</summary>
        public Collection<TreeListNode> CopySelection()
        {
            Collection<TreeListNode> nodes = new Collection<TreeListNode>();
            foreach (TreeListNode node in Selection)
            {
                bool underSelected = false;
                for (TreeListNode parent = node.ParentNode; parent != null && !underSelected; parent = parent.ParentNode)
                {
                    underSelected = Selection.Contains(parent);
                }
                if (!underSelected)
                {
                    nodes.Add(node);
                }
            }
            return nodes;
        }

        /// <summary>Unselects the node and every node above it.</summary>
        public static void RemoveAllParent(TreeListMultiSelection selection, TreeListNode node)
        {
            for (TreeListNode parent = node; parent != null; parent = parent.ParentNode)
            {
                selection.Remove(parent);
            }
        }

        /// <summary>Focuses and selects the node alone.</summary>
        public void HighlightNode(TreeListNode node)
        {
            FocusedNode = node;
            Selection.Set(node);
        }

        /// <summary>The layout of the row at the point; null when no row is there.</summary>
        public RowInfo GetRowInfo(Point point)
        {
            foreach (RowInfo row in ViewInfo.RowsInfo)
            {
                if (row.Bounds.Contains(point))
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>Whether the point is on the line between two rows: within 3 pixels of a row's edge.</summary>
        public bool BetweenNodes(Point point)
        {
            RowInfo row = GetRowInfo(point);
            return row != null && (point.Y - row.Bounds.Top < 3 || row.Bounds.Bottom - point.Y <= 3);
        }

        /// <summary>Shows the sheet's scale and units in its node as they are now.</summary>
        public void UpdateScaleLayout(ContentBrowserTreeListNode node)
        {
            ISheetSection sheet = node.Tag as ISheetSection;
            if (sheet != null)
            {
                node[ContentBrowserColumns.ScaleFieldName] = sheet.Scale.ToString(5);
                node.UpdateDrawingUnits();
            }
        }

        #endregion

        #region Document actions

        /// <summary>
        /// Activates the node's document (a section is shown in the viewer, a folder opened), first showing the
        /// node; a comparison is focused and selected.
        /// </summary>
        public void Activate(TreeListNode node)
        {
            if (node == null)
            {
                return;
            }
            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                parent.Expanded = true;
            }
            IDocumentElement element = node.Tag as IDocumentElement;
            if (element == null || element == DocumentManager.ActivatedSection)
            {
                HighlightNode(node);
            }
            else
            {
                BusyOperation = element is ISection;
                DocumentManager.Activate(element);
                BusyOperation = false;
            }
            AdjustRelatedCommand(element);
        }

        /// <summary>Enables the commands that need a document (properties) or a sheet (scale).</summary>
        public void AdjustRelatedCommand(IDocumentElement element)
        {
            EnableCommand("SHEETPROPERTIES", element != null);
            EnableCommand("SCALE", element is ISheetSection);
        }

        /// <summary>Makes a folder with the name in the node's folder (or beside its document), or at the top.</summary>
        public void CreateNewFolder(TreeListNode node, string name)
        {
            Commands.ExcuteCommand("NEWFOLDER", new NewFolderCmdContext(ElementOf(node), name));
        }

        /// <summary>
        /// Deletes the selected documents, after the user confirms when asked to, and the selected comparisons.
        /// </summary>
        public void DeleteSelection(bool needConfirm)
        {
            List<IDocumentElement> elements = Elements(CopySelection());
            if (elements.Count > 0 && (!needConfirm || MessageBox.Show(FindForm(), DeleteQuestion(elements), TakeoffInstance.TakeoffApplication.ApplicationProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                Commands.ExcuteCommand(CommandIdentifiers.DeleteSectionCmd, new CopyPasteCmdContext(elements));
            }
            foreach (TreeListNode node in CopySelection())
            {
                if (node.Tag is IComparisonResult)
                {
                    Commands.ExcuteCommand("DELETESHEETCOMPARE", new DeleteComparisonCmdContext((IComparisonResult)node.Tag));
                }
            }
        }

        /// <summary>Copies the documents of the nodes to the clipboard; false when there are none.</summary>
        public bool CopyNodes(IList<TreeListNode> nodes, string format)
        {
            List<IDocumentElement> elements = Elements(nodes);
            return elements.Count > 0 && Commands.ExcuteCommand(CommandIdentifiers.CopySectionCmd, new CopyPasteCmdContext(elements));
        }

        /// <summary>Cuts the documents of the nodes to the clipboard; false when there are none.</summary>
        public bool CutNodes(IList<TreeListNode> nodes, string format)
        {
            List<IDocumentElement> elements = Elements(nodes);
            return elements.Count > 0 && Commands.ExcuteCommand(CommandIdentifiers.CutSectionCmd, new CopyPasteCmdContext(elements));
        }

        /// <summary>Cuts the selected documents.</summary>
        public void CutSelection()
        {
            mClipboard.CutMode = true;
        }

        /// <summary>Pastes the documents on the clipboard into the node's folder or after its document, or at the top.</summary>
        public void PasteNodesTo(ContentBrowserTreeListNode destination, PasteStyle pasteStyle, string format)
        {
            IDocumentElement target = ElementOf(destination);
            Commands.ExcuteCommand(CommandIdentifiers.PasteSectionCmd, new CopyPasteCmdContext(target == null ? new List<IDocumentElement>() : new List<IDocumentElement> { target }));
        }

        /// <summary>Moves the documents of the nodes to the target node: into it when it is a folder under the mouse.</summary>
        public void Reorder(IList<TreeListNode> nodes, TreeListNode target, PasteStyle pasteStyle)
        {
            Commands.ExcuteCommand(CommandIdentifiers.MoveSectionCmd, new MoveSectionsCmdContext(Elements(nodes), ElementOf(target), Placement(target, pasteStyle)));
        }

        /// <summary>
        /// Imports the files at the anchor node (into it when it is a folder under the mouse); files that do not exist
        /// are named to the user and left out.
        /// </summary>
        public void ImportFiles(Collection<string> files, TreeListNode anchorNode, PasteStyle pasteStyle)
        {
            List<string> valid = new List<string>();
            List<string> invalid = new List<string>();
            foreach (string file in files)
            {
                (File.Exists(file) ? valid : invalid).Add(file);
            }
            if (invalid.Count > 0)
            {
                MessageBox.Show(FindForm(), Resources.STR_INVALIDIMPORTEDFILE + "\n" + string.Join("\n", invalid.ToArray()), Resources.STR_INVALIDIMPORTEDFILETITLE,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            if (valid.Count > 0)
            {
                Commands.ExcuteCommand("IMPORT", new ImportFilesCmdContext(valid, ElementOf(anchorNode), Placement(anchorNode, pasteStyle)));
            }
        }

        /// <summary>
        /// Whether the title may be given to the node: not blank, and not the title of another node beside it (in
        /// any case).
        /// </summary>
        public bool ValidateTitle(ContentBrowserTreeListNode node, string title, out string errorText)
        {
            errorText = string.Empty;
            if (string.IsNullOrEmpty(title) || title.Trim().Length == 0)
            {
                errorText = Resources.STR_HCBEMPTYNAME;
                return false;
            }
            foreach (TreeListNode sibling in node.ParentNode == null ? Nodes : node.ParentNode.Nodes)
            {
                if (sibling != node && string.Equals(sibling[ContentBrowserColumns.TitleFieldName] as string, title.Trim(), StringComparison.CurrentCultureIgnoreCase))
                {
                    errorText = Resources.STR_NAMEALREADYEXIST_DESCRIPTION + "\n" + Resources.STR_NAMEALREADYEXIST_SOLUTION;
                    return false;
                }
            }
            return true;
        }

        /// <summary>Shows the properties dialog of the node's document at the page.</summary>
        public void ShowProperty(TreeListNode node, PropertiesDlg.TabPageType page)
        {
            ContentBrowserTreeListNode bindingNode = node as ContentBrowserTreeListNode;
            if (bindingNode == null || !(bindingNode.Tag is IDocumentElement))
            {
                return;
            }
            PropertiesDlg dialog = new PropertiesDlg(TakeoffInstance.TakeoffCore, this);
            dialog.BindingNode = bindingNode;
            dialog.InitialPage = page;
            Form owner = TakeoffInstance.TakeoffForm != null ? TakeoffInstance.TakeoffForm.Form : FindForm();
            dialog.ShowDialog(owner);
            // While the user measures a scale the dialog is only hidden, and is shown again when measuring ends; the
            // window is worked in meanwhile (Mono keeps it disabled until the hidden dialog closes).
            if (!dialog.CustomScaleState)
            {
                dialog.Dispose();
            }
            else if (owner != null)
            {
                owner.Enabled = true;
            }
        }

        /// <summary>Shows the context menu of the type at the screen point.</summary>
        public void ShowMenu(MenuType menuType, Point screenPoint)
        {
            IContextMenuBuilder builder;
            if (!mMenuBuilders.TryGetValue(menuType, out builder))
            {
                builder = CreateMenuBuilder(menuType);
                mMenuBuilders.Add(menuType, builder);
            }
            builder.Build().Show(screenPoint);
        }

        #endregion

        #region Overrides

        /// <summary>Creates the content browser's nodes.</summary>
        protected override TreeListNode CreateNode(int nodeID, TreeListNodes owner)
        {
            return new ContentBrowserTreeListNode(nodeID, owner);
        }

        /// <summary>Paints, then raises Painted.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Painted != null)
            {
                Painted(this, e);
            }
        }

        /// <summary>Handles the press, then raises MouseDownFired.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (MouseDownFired != null)
            {
                MouseDownFired(this, e);
            }
        }

        /// <summary>Handles the release, then raises MouseUpFired.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (MouseUpFired != null)
            {
                MouseUpFired(this, e);
            }
        }

        /// <summary>Handles the click, then raises NodeMouseClicked.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (NodeMouseClicked != null)
            {
                NodeMouseClicked(this, e);
            }
        }

        #endregion

        #region Helpers

        private void mViewFactory_ViewChanged(object sender, ViewChangedEventArgs e)
        {
            if (ViewChanged != null)
            {
                ViewChanged(this, e);
            }
        }

        private IContextMenuBuilder CreateMenuBuilder(MenuType menuType)
        {
            switch (menuType)
            {
                case MenuType.EmptyArea:
                    return new ContentBrowserEmptyAreaMenuBuilder(this);
                case MenuType.Views:
                    return new ContentBrowserViewsMenuBuilder(this);
                case MenuType.Columns:
                    return new ContentBrowserColumnSelectMenuBuilder(this);
                case MenuType.Compare:
                    return new ContentBrowserCompareMenuBuilder(this);
                default:
                    return new ContentBrowserCommonMenuBuilder(this);
            }
        }

        private void EnableCommand(string identifier, bool enabled)
        {
            ACommand command = TakeoffInstance.TakeoffCore.GetCommandByIdentifier(identifier);
            if (command != null)
            {
                command.Enabled = enabled;
            }
        }

        /// <summary>Into a folder when the drop is on its row under the mouse; else as asked.</summary>
        private PasteStyle Placement(TreeListNode target, PasteStyle pasteStyle)
        {
            Point point = PointToClient(Control.MousePosition);
            RowInfo row = GetRowInfo(point);
            bool onFolder = target != null && target.Tag is IFolder && row != null && row.Node == target && !BetweenNodes(point);
            return onFolder ? PasteStyle.Into : pasteStyle;
        }

        /// <summary>The question asked before the documents are deleted.</summary>
        private static string DeleteQuestion(List<IDocumentElement> elements)
        {
            bool folders = elements.TrueForAll(element => element is IFolder);
            if (elements.Count > 1)
            {
                return folders ? Resources.STR_HCBDELETEMULTIFOLDER : Resources.STR_HCBDELETEDOCUMENTS;
            }
            if (folders)
            {
                return Resources.STR_HCBDELETEFOLDER;
            }
            return elements[0].SectionType == SectionType.Report ? Resources.STR_HCBDELETEREPORT : Resources.STR_HCBDELETESHEET;
        }

        /// <summary>The node's document element, or for a comparison the sheet it is under; null for none.</summary>
        private static IDocumentElement ElementOf(TreeListNode node)
        {
            for (; node != null; node = node.ParentNode)
            {
                if (node.Tag is IDocumentElement)
                {
                    return (IDocumentElement)node.Tag;
                }
            }
            return null;
        }

        private static List<IDocumentElement> Elements(IEnumerable<TreeListNode> nodes)
        {
            List<IDocumentElement> elements = new List<IDocumentElement>();
            foreach (TreeListNode node in nodes)
            {
                if (node.Tag is IDocumentElement)
                {
                    elements.Add((IDocumentElement)node.Tag);
                }
            }
            return elements;
        }

        private static IEnumerable<TreeListNode> AllNodes(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                yield return node;
                foreach (TreeListNode child in AllNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        #endregion
    }
}
