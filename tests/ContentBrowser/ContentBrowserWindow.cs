using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.ContentBrowser.UI;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Projects;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.Tests.ContentBrowser
{
    /// <summary>
    /// The documents palette that the main window of the run made (the core's start reached it), shown for each
    /// test on a window of its own at a size of its own and given back to the main window after the test, over a
    /// new project opened on the shared instance with two folders and a few sheets: Plans (Ground floor, First
    /// floor), Details (Roof detail) and Site plan at the top. The user's acts go through the controls' own handlers.
    /// </summary>
    internal sealed class ContentBrowserWindow : Form
    {
        private static ContentBrowserWindow mShared;
        private Control mOwner;

        public readonly TakeoffInstance Instance = TestProgram.Instance;
        public ContentBrowserTreeControl Browser;
        public TakeoffProject Project;
        public IFolder Plans;
        public IFolder Details;
        public ISection GroundFloor;
        public ISection FirstFloor;
        public ISection RoofDetail;
        public ISection SitePlan;

        private ContentBrowserWindow()
        {
            ClientSize = new Size(640, 420);
            Show();
        }

        /// <summary>The window showing the palette, with a new project open.</summary>
        public static ContentBrowserWindow Open()
        {
            if (mShared == null)
            {
                mShared = new ContentBrowserWindow();
            }
            mShared.Borrow();
            mShared.OpenProject();
            return mShared;
        }

        /// <summary>Takes the palette from the main window's documents palette.</summary>
        private void Borrow()
        {
            if (Instance.TakeoffForm.FindControlPalette(CommandIdentifiers.GuidDocuments) == null)
            {
                Instance.TakeoffCore.GetCommandByIdentifier("VIEWDOCUMENTS").Execute();
            }
            Browser = (ContentBrowserTreeControl)Instance.TakeoffForm.HContentBrowser;
            // The main window is not closed in the run; the palette's Dispose disposes its controls, which a finalizer at exit
            // may not.
            GC.SuppressFinalize(Browser);
            mOwner = Browser.Parent;
            Browser.Dock = DockStyle.Fill;
            Controls.Add(Browser);
            Browser.Enabled = true;
        }

        /// <summary>Gives the palette back to the main window's documents palette.</summary>
        public void GiveBack()
        {
            if (mOwner != null)
            {
                mOwner.Controls.Add(Browser);
            }
        }

        private void OpenProject()
        {
            Project = Instance.NewProject(Path.Combine(Path.GetTempPath(), "Content Browser Jobs.xml"), false, "USD");
            Plans = Documents.CreateFolder(null, "Plans");
            Details = Documents.CreateFolder(null, "Details");
            GroundFloor = Import("Ground floor", Plans);
            FirstFloor = Import("First floor", Plans);
            RoofDetail = Import("Roof detail", Details);
            SitePlan = Import("Site plan", null);
            Project.IsDirty = false;
            // As a project opened from its file: no folder being renamed, the folders open, the columns fitted; each
            // test starts in the list view sorted by name.
            Tree.CloseEditor();
            ClickOption("mListTool");
            foreach (TreeListColumn column in Tree.Columns)
            {
                column.SortOrder = column.FieldName == "Name" ? SortOrder.Ascending : SortOrder.None;
            }
            foreach (TreeListNode node in Tree.Nodes)
            {
                node.Expanded = true;
            }
            Tree.BestFitColumns(false);
        }

        public DocumentManager Documents
        {
            get { return Project.DocumentManager; }
        }

        /// <summary>A drawing file of the title in the temporary folder.</summary>
        public static string DrawingFile(string title)
        {
            string file = Path.Combine(Path.GetTempPath(), title + ".pdf");
            File.WriteAllText(file, title);
            return file;
        }

        private ISection Import(string title, IFolder folder)
        {
            return (ISection)Documents.Import(new string[] { DrawingFile(title) }, folder, PasteStyle.Into)[0];
        }

        #region The palette's parts

        public ContentBrowserTreeList Tree
        {
            get { return (ContentBrowserTreeList)Field(Browser, "mTreeList"); }
        }

        /// <summary>The row of the document or comparison; null when there is none.</summary>
        public ContentBrowserTreeListNode Row(object tag)
        {
            return (ContentBrowserTreeListNode)Tree.FindNode(tag);
        }

        /// <summary>The titles of the rows under the node (the top rows for null), in order.</summary>
        public List<string> Titles(TreeListNode parent)
        {
            List<string> titles = new List<string>();
            foreach (TreeListNode node in parent == null ? Tree.Nodes : parent.Nodes)
            {
                titles.Add((string)node["Name"]);
            }
            return titles;
        }

        /// <summary>The column of the field: Name, Takeoff, Legend, DateModified, Addition, Deletion, Size, Scale, Units, Author or
        /// Description.</summary>
        public TreeListColumn Column(string fieldName)
        {
            return Tree.Columns[fieldName];
        }

        /// <summary>The object that a field of the owner holds.</summary>
        public static object Field(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null)
                {
                    return field.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>Calls a method of the object that takes the event data, as the event does.</summary>
        public static void Call(object target, string method, EventArgs e)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { e.GetType() }, null)
                    ?? type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new Type[] { typeof(object), e.GetType() }, null);
                if (info != null)
                {
                    info.Invoke(target, info.GetParameters().Length == 1 ? new object[] { e } : new object[] { target, e });
                    return;
                }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        /// <summary>Clicks the item of the palette's options menu.</summary>
        public void ClickOption(string field)
        {
            ((ToolStripMenuItem)Field(Browser, field)).PerformClick();
        }

        #endregion

        #region User input

        private Point Center(TreeListNode node)
        {
            Tree.MakeNodeVisible(node);
            Rectangle bounds = Tree.ViewInfo.RowsInfo[node].Bounds;
            return new Point(bounds.X + 40, bounds.Y + bounds.Height / 2);
        }

        /// <summary>
        /// Presses and releases the mouse button at the point of the tree while the modifier keys are held: the click
        /// comes before the release, as Windows Forms raises them.
        /// </summary>
        private void ClickAt(Point point, MouseButtons button, Keys modifiers)
        {
            Holding(modifiers, MouseButtons.None, delegate
            {
                Call(Tree, "OnMouseDown", new MouseEventArgs(button, 1, point.X, point.Y, 0));
                Call(Tree, "OnMouseClick", new MouseEventArgs(button, 1, point.X, point.Y, 0));
                Call(Tree, "OnMouseUp", new MouseEventArgs(button, 1, point.X, point.Y, 0));
            });
        }

        /// <summary>Clicks the row with the mouse button while the modifier keys are held.</summary>
        public void Click(object tag, MouseButtons button, Keys modifiers)
        {
            ClickAt(Center(Row(tag)), button, modifiers);
        }

        public void Click(object tag)
        {
            Click(tag, MouseButtons.Left, Keys.None);
        }

        /// <summary>Clicks the empty space below the rows.</summary>
        public void ClickBelowTheRows()
        {
            Rectangle last = Tree.ViewInfo.RowsInfo[Tree.GetNodeByVisibleIndex(Tree.VisibleNodesCount - 1)].Bounds;
            ClickAt(new Point(40, last.Bottom + 20), MouseButtons.Left, Keys.None);
        }

        /// <summary>Clicks the cell of the row in the column of the field.</summary>
        public void ClickCell(object tag, string fieldName)
        {
            Rectangle bounds = Tree.ViewInfo.RowsInfo[Row(tag)][Column(fieldName)].Bounds;
            ClickAt(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), MouseButtons.Left, Keys.None);
        }

        /// <summary>Right-clicks the row and clicks the item of the menu that opens.</summary>
        public void ClickMenu(object tag, string text)
        {
            Click(tag, MouseButtons.Right, Keys.None);
            ToolStripMenuItem item = Item(ShownMenu().Items, text);
            ShownMenu().Close();
            item.PerformClick();
        }

        /// <summary>The context menu the palette shows.</summary>
        private ContextMenuStrip ShownMenu()
        {
            foreach (object builder in ((System.Collections.IDictionary)Field(Tree, "mMenuBuilders")).Values)
            {
                ContextMenuStrip menu = (ContextMenuStrip)builder.GetType().GetMethod("Build").Invoke(builder, null);
                if (menu.Visible)
                {
                    return menu;
                }
            }
            throw new InvalidOperationException("no menu is shown");
        }

        /// <summary>The item of a menu by its text, in submenus too; null when there is none.</summary>
        public static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null && menuItem.Text == text)
                {
                    return menuItem;
                }
                ToolStripMenuItem inner = menuItem == null ? null : Item(menuItem.DropDownItems, text);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        private Rectangle Header(string fieldName)
        {
            return Tree.ViewInfo.ColumnsInfo[Column(fieldName)].Bounds;
        }

        /// <summary>Right-clicks the header of the column and returns the menu that opens, closed again.</summary>
        public ContextMenuStrip RightClickHeader(string fieldName)
        {
            Rectangle bounds = Header(fieldName);
            ClickAt(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), MouseButtons.Right, Keys.None);
            ContextMenuStrip menu = ShownMenu();
            menu.Close();
            return menu;
        }

        public void ClickHeader(string fieldName)
        {
            Rectangle bounds = Header(fieldName);
            ClickAt(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2), MouseButtons.Left, Keys.None);
        }

        /// <summary>Drags the right edge of the column's header by the distance.</summary>
        public void DragHeaderEdge(string fieldName, int distance)
        {
            Rectangle bounds = Header(fieldName);
            int y = bounds.Y + bounds.Height / 2;
            Holding(Keys.None, MouseButtons.Left, delegate
            {
                Call(Tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, bounds.Right - 1, y, 0));
                Call(Tree, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, bounds.Right - 1 + distance / 2, y, 0));
                Call(Tree, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, bounds.Right - 1 + distance, y, 0));
                Call(Tree, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, bounds.Right - 1 + distance, y, 0));
            });
        }

        /// <summary>Clicks the control that a field of the palette holds.</summary>
        public void ClickControl(string field)
        {
            Call(Field(Browser, field), "OnClick", EventArgs.Empty);
        }

        /// <summary>Presses the key (with its modifiers) on the palette's tree.</summary>
        public void Press(Keys keyData)
        {
            Call(Tree, "OnKeyDown", new KeyEventArgs(keyData));
        }

        /// <summary>Lets the key go on the palette's tree.</summary>
        public void Release(Keys keyData)
        {
            Call(Tree, "OnKeyUp", new KeyEventArgs(keyData));
        }

        /// <summary>Types the text in the open editor and presses Enter.</summary>
        public void Type(string text)
        {
            Tree.ActiveEditor.EditValue = text;
            Call(Tree.ActiveEditor, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        /// <summary>Renames the document with the menu's Rename and the name typed.</summary>
        public void Rename(IDocumentElement element, string name)
        {
            Click(element);
            ClickMenu(element, "Rename");
            Type(name);
        }

        /// <summary>Drags the rows of the documents onto the target's row (between two rows or onto it), or below the rows.</summary>
        public void Drag(object[] tags, object target, bool between)
        {
            Collection<TreeListNode> nodes = new Collection<TreeListNode>();
            foreach (object tag in tags)
            {
                nodes.Add(Row(tag));
            }
            if (target == null)
            {
                Rectangle last = Tree.ViewInfo.RowsInfo[Tree.GetNodeByVisibleIndex(Tree.VisibleNodesCount - 1)].Bounds;
                Drop(new DataObject(nodes), new Point(40, last.Bottom + 20));
                return;
            }
            Rectangle bounds = Tree.ViewInfo.RowsInfo[Row(target)].Bounds;
            Drop(new DataObject(nodes), new Point(bounds.X + 40, between ? bounds.Bottom - 1 : bounds.Y + bounds.Height / 2));
        }

        /// <summary>Drops the files, as dragged from the desktop, onto the target's row.</summary>
        public void DropFiles(string[] files, object target)
        {
            Drop(new DataObject(DataFormats.FileDrop, files), Center(Row(target)));
        }

        private void Drop(DataObject data, Point point)
        {
            Point screen = Tree.PointToScreen(point);
            Cursor.Position = screen;
            Holding(Keys.None, MouseButtons.Left, delegate
            {
                Call(Tree, "OnDragEnter", new DragEventArgs(data, 1, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None));
                Call(Tree, "OnDragOver", new DragEventArgs(data, 1, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Move));
            });
            // The button is let go to drop.
            Call(Tree, "OnDragDrop", new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Move));
        }

        /// <summary>The text of the tooltip shown while the mouse rests on the row.</summary>
        public string HoverTooltip(object tag)
        {
            string text = null;
            ToolTipControllerBeforeShowEventHandler shown = delegate(object sender, ToolTipControllerShowEventArgs e) { text = e.ToolTip; };
            Tree.ToolTipController.BeforeShow += shown;
            Tree.ToolTipController.ProcessMouseHover(Tree, Center(Row(tag)));
            Tree.ToolTipController.BeforeShow -= shown;
            Tree.ToolTipController.HideHint();
            return text;
        }

        /// <summary>Drags on the viewer over the distance in pixels, as the scale tool measures it; returns it in inches.</summary>
        public double MeasureOnTheViewer(int pixels)
        {
            Control viewer = Instance.Core.ViewerControl;
            Call(viewer, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Call(viewer, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10 + pixels, 10, 0));
            Call(viewer, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10 + pixels, 10, 0));
            using (Graphics graphics = viewer.CreateGraphics())
            {
                return pixels / graphics.DpiX;
            }
        }

        /// <summary>
        /// Runs the act with the modifier keys (Shift, Control) and the mouse buttons held as the program reads them
        /// (Control.ModifierKeys, Control.MouseButtons): in the states of the X11 driver of Mono's Windows Forms.
        /// </summary>
        public static void Holding(Keys modifiers, MouseButtons buttons, Action act)
        {
            Type driver = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            byte[] states = (byte[])Field(driver.GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null), "key_state_table");
            FieldInfo mouse = driver.GetField("MouseState", BindingFlags.Static | BindingFlags.NonPublic);
            states[(int)Keys.ShiftKey] = (byte)((modifiers & Keys.Shift) != 0 ? 0x80 : 0);
            states[(int)Keys.ControlKey] = (byte)((modifiers & Keys.Control) != 0 ? 0x80 : 0);
            mouse.SetValue(null, buttons);
            try
            {
                act();
            }
            finally
            {
                states[(int)Keys.ShiftKey] = 0;
                states[(int)Keys.ControlKey] = 0;
                mouse.SetValue(null, MouseButtons.None);
            }
        }

        /// <summary>
        /// Runs the act while modal message boxes and dialogs are answered: each form that opens is handed once to
        /// the answer, which fills it in and closes it; without an answer it is closed. Returns the titles of the forms.
        /// </summary>
        public List<string> Answering(Action act, Action<Form> answer)
        {
            List<string> shown = new List<string>();
            List<Form> answered = new List<Form>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in OpenForms())
                    {
                        if (form != this && form.Modal && form.Visible && !answered.Contains(form))
                        {
                            answered.Add(form);
                            shown.Add(form.Text);
                            if (answer != null)
                            {
                                answer(form);
                            }
                            else
                            {
                                form.Close();
                            }
                        }
                    }
                };
                timer.Start();
                act();
                timer.Stop();
            }
            return shown;
        }

        /// <summary>The open form with the title.</summary>
        public static Form OpenForm(string title)
        {
            return OpenForms().Find(form => form.Text == title);
        }

        private static List<Form> OpenForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form form in Application.OpenForms)
            {
                forms.Add(form);
            }
            return forms;
        }

        /// <summary>
        /// Types the file's path as its name in the open-file dialog and opens it, a second after the dialog opens: Mono's
        /// dialog lists its folder on a thread of its own that must be done first.
        /// </summary>
        public static void ChooseFileLater(Form dialog, string file)
        {
            Timer timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += delegate
            {
                timer.Dispose();
                ChooseFile(dialog, file);
            };
            timer.Start();
        }

        private static void ChooseFile(Control dialog, string file)
        {
            foreach (Control control in dialog.Controls)
            {
                ComboBox box = control as ComboBox;
                if (box != null && box.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    box.Text = file;
                }
                ChooseFile(control, file);
            }
            if (dialog is Form)
            {
                PressButton(dialog, "Open");
            }
        }

        /// <summary>Clicks the button of the form once the form's own loop runs again, so that what it opens is answered too.</summary>
        public static void PressLater(Form form, string buttonField)
        {
            Button button = (Button)Field(form, buttonField);
            form.BeginInvoke(new MethodInvoker(button.PerformClick));
        }

        /// <summary>Clicks the button with the text on the form (as on a message box).</summary>
        public static void PressButton(Control owner, string text)
        {
            foreach (Control control in owner.Controls)
            {
                if (control is Button && control.Text.Replace("&", string.Empty) == text)
                {
                    ((Button)control).PerformClick();
                    return;
                }
                PressButton(control, text);
            }
        }

        #endregion

        /// <summary>The title of the main window's documents palette.</summary>
        public string PaletteTitle
        {
            get { return Instance.TakeoffForm.FindControlPalette(CommandIdentifiers.GuidDocuments).Title; }
        }
    }
}
