using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Processor;
using Autodesk.Takeoff.Workbook.TreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Tests.Workbook
{
    /// <summary>
    /// The workbook the main window made, lent to a form with room for its rows and columns (the window's panel
    /// is low) and given back afterwards, over a project opened on the shared instance and built through the
    /// core: two top groups (Sitework: Curb and Paving measured on two sheets, Wall with a component;
    /// Electrical: Conduit, taken off with drawing properties on both sheets). The user's acts go through the
    /// controls' own handlers.
    /// </summary>
    internal sealed class WorkbookWindow : IDisposable
    {
        private readonly Control mWindowPlace;
        private readonly DockStyle mWindowDock;

        public readonly TakeoffInstance Instance = TestProgram.Instance;
        public readonly TakeoffProject Project;
        public readonly TakeoffEntityProcessor Model;
        public readonly ISection GroundFloor;
        public readonly ISection FirstFloor;
        public readonly ITakeoffGroup Sitework;
        public readonly ITakeoffGroup Electrical;
        public readonly ITakeoffItem Curb;
        public readonly ITakeoffItem Paving;
        public readonly ITakeoffItem Wall;
        public readonly ITakeoffComponent WallLayer;
        public readonly ITakeoffItem Conduit;
        public readonly Form Form;
        public readonly WorkbookControl Workbook;

        public WorkbookWindow()
        {
            Form = new Form();
            Form.ClientSize = new Size(1000, 480);
            Workbook = (WorkbookControl)WorkbookProcessor.CreateWorkbookProcessor(Instance, null).Workbook;
            mWindowPlace = Workbook.Parent;
            mWindowDock = Workbook.Dock;
            Workbook.Dock = DockStyle.Fill;
            Form.Controls.Add(Workbook);
            Form.Show();

            Project = Instance.NewProject(Path.Combine(Path.GetTempPath(), "Workbook Jobs.xml"), false, "USD");
            Model = Project.EntityProcessor;
            string drawings = Path.Combine(Path.GetTempPath(), "Workbook Jobs");
            Directory.CreateDirectory(drawings);
            List<string> files = new List<string>();
            foreach (string name in new string[] { "Ground floor.dwf", "First floor.dwf" })
            {
                files.Add(Path.Combine(drawings, name));
                File.WriteAllText(files[files.Count - 1], string.Empty);
            }
            IList<IDocumentElement> sheets = Project.DocumentManager.Import(files, null, PasteStyle.Into);
            GroundFloor = (ISection)sheets[0];
            FirstFloor = (ISection)sheets[1];
            Project.DocumentManager.Activate(GroundFloor);
            Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(false));

            Sitework = Model.CreateGroup(null, "Sitework");
            Electrical = Model.CreateGroup(null, "Electrical");
            Curb = Measured(Sitework, "Curb", GroundFloor.Href, TakeoffValueType.Length, 88);
            Paving = Measured(Sitework, "Paving", FirstFloor.Href, TakeoffValueType.Length, 265.5);
            Wall = Measured(Sitework, "Wall", GroundFloor.Href, TakeoffValueType.Length, 40);
            Model.SetMeasuredValue(Object(Wall), TakeoffValueType.Area, 120);
            Model.SetMeasuredValue(Object(Wall), TakeoffValueType.Thickness, 0.5);
            Execute(CommandIdentifiers.AddComponentCmd, new AddComponentContext(Wall));
            WallLayer = Wall.Assembly.Components[0];
            Conduit = Model.CreateItem(Electrical, "Conduit");
            ITakeoffObject run = Model.CreateObject(Conduit, "Run 1", GroundFloor.Href, new InstanceDwfProperty[] { new InstanceDwfProperty("Diameter", "2.5", "in") });
            Model.SetMeasuredValue(run, TakeoffValueType.Length, 30);
            Model.SetMeasuredValue(Model.CreateObject(Conduit, "Run 2", FirstFloor.Href, new InstanceDwfProperty[] { new InstanceDwfProperty("Diameter", "4", "in") }), TakeoffValueType.Length, 12);
            Project.IsDirty = false;
        }

        public void Dispose()
        {
            // The workbook goes back to the main window without the focus, which would take its keys.
            Form.ActiveControl = null;
            Form.Controls.Remove(Workbook);
            Workbook.Dock = mWindowDock;
            if (mWindowPlace != null)
            {
                mWindowPlace.Controls.Add(Workbook);
                Form window = mWindowPlace.FindForm();
                window.ActiveControl = null;
                window.Focus();
            }
            Form.Dispose();
        }

        private ITakeoffItem Measured(ITakeoffEntity group, string name, string sheet, TakeoffValueType type, double value)
        {
            ITakeoffItem item = Model.CreateItem(group, name);
            Model.SetMeasuredValue(Model.CreateObject(item, name + " 1", sheet, null), type, value);
            return item;
        }

        /// <summary>The first object of the item.</summary>
        public static ITakeoffObject Object(ITakeoffItem item)
        {
            return (ITakeoffObject)item.Children[0];
        }

        /// <summary>Runs a core command as the other parts of the program do.</summary>
        public bool Execute(string identifier, object context)
        {
            return Instance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(identifier, context);
        }

        #region Views and rows

        public WorkbookTreeList Sheet
        {
            get { return Workbook.SummaryTreeList; }
        }

        public WorkbookTreeList Detail
        {
            get { return Workbook.DetailViewTreeList; }
        }

        /// <summary>The summary view (tab) of a top group; null when it has none.</summary>
        public WorkbookTreeList View(ITakeoffGroup group)
        {
            foreach (WorkbookTreeList list in Workbook.SortedTreeList)
            {
                if (list != null && list.Tag == group)
                {
                    return list;
                }
            }
            return null;
        }

        /// <summary>The row of the entity in the list; null when it has none.</summary>
        public static WorkbookTreeListNode Row(WorkbookTreeList list, ITakeoffEntity entity)
        {
            return Find(list.Nodes, entity);
        }

        private static WorkbookTreeListNode Find(TreeListNodes nodes, ITakeoffEntity entity)
        {
            foreach (TreeListNode node in nodes)
            {
                WorkbookTreeListNode found = node.Tag == entity ? (WorkbookTreeListNode)node : Find(node.Nodes, entity);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static WorkbookTreeListColumn Column(WorkbookTreeList list, int absoluteIndex)
        {
            return (WorkbookTreeListColumn)list.Columns[absoluteIndex];
        }

        /// <summary>The text the list shows in the cell.</summary>
        public static object Cell(WorkbookTreeList list, ITakeoffEntity entity, int absoluteIndex)
        {
            return Row(list, entity)[absoluteIndex];
        }

        /// <summary>Expands the rows down to the entity, as clicking their expand buttons does.</summary>
        public void Reveal(WorkbookTreeList list, ITakeoffEntity entity)
        {
            List<ITakeoffEntity> path = new List<ITakeoffEntity>();
            for (ITakeoffEntity parent = Parent(entity); parent != null && !(parent is ITakeoffRoot); parent = Parent(parent))
            {
                path.Insert(0, parent);
            }
            foreach (ITakeoffEntity parent in path)
            {
                WorkbookTreeListNode node = Row(list, parent);
                if (node != null)
                {
                    node.Expanded = true;
                }
            }
        }

        private static ITakeoffEntity Parent(ITakeoffEntity entity)
        {
            ITakeoffComponent component = entity as ITakeoffComponent;
            return component != null ? component.Owner : entity.Parent;
        }

        #endregion

        #region User input

        public static void Call(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        private static Point Center(WorkbookTreeList list, WorkbookTreeListColumn column, WorkbookTreeListNode node)
        {
            Rectangle bounds = list.ViewInfo.RowsInfo[node][column].Bounds;
            return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        }

        /// <summary>The control that a field of the owner holds.</summary>
        public static Control Field(object owner, string name)
        {
            return (Control)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Clicks the control that a field of the owner holds: one that can be selected takes the focus first.</summary>
        public static void ClickControl(object owner, string name)
        {
            Control control = Field(owner, name);
            if (control.CanSelect)
            {
                control.Focus();
            }
            Call(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
            Call(control, "OnClick", EventArgs.Empty);
        }

        /// <summary>Clicks a cell: it becomes the selection and the focused cell.</summary>
        public void Click(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            Click(list, absoluteIndex, entity, MouseButtons.Left, Keys.None);
        }

        /// <summary>Moves the shared scroll bar under the sheets until the cell is in sight.</summary>
        private void ScrollTo(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            ScrollBar bar = (ScrollBar)Field(Field(Workbook, "workbookTabControl1"), "mHScrollBar");
            Assert.True(list.ViewInfo.RowsInfo[Row(list, entity)] != null, "no row of " + entity.Name);
            Assert.True(list.ViewInfo.RowsInfo[Row(list, entity)][Column(list, absoluteIndex)] != null, "no column " + absoluteIndex + " of " + entity.Name);
            for (int value = 0; value <= bar.Maximum; value++)
            {
                Rectangle bounds = list.ViewInfo.RowsInfo[Row(list, entity)][Column(list, absoluteIndex)].Bounds;
                if (bounds.Left >= 0 && bounds.Right <= list.ClientWidth)
                {
                    return;
                }
                int old = bar.Value;
                bar.Value = value;
                Call(bar, "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbPosition, old, value, ScrollOrientation.HorizontalScroll));
            }
        }

        private void Click(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity, MouseButtons button, Keys modifiers)
        {
            // The cell is already all the selection: a second click would open its editor a moment later.
            if (button == MouseButtons.Left && list.CellSelection.SingleCellSelected && list.FocusedNode == Row(list, entity)
                && list.FocusedColumn == Column(list, absoluteIndex))
            {
                return;
            }
            ScrollTo(list, absoluteIndex, entity);
            Point point = Center(list, Column(list, absoluteIndex), Row(list, entity));
            Call(list, "OnMouseDown", new MouseEventArgs(button, 1, point.X, point.Y, (int)modifiers));
            Call(list, "OnMouseUp", new MouseEventArgs(button, 1, point.X, point.Y, (int)modifiers));
        }

        /// <summary>Points the mouse at a cell.</summary>
        public void Hover(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            ScrollTo(list, absoluteIndex, entity);
            Point point = Center(list, Column(list, absoluteIndex), Row(list, entity));
            Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
        }

        /// <summary>Drags from one cell to another, selecting the range between.</summary>
        public void Drag(WorkbookTreeList list, int fromIndex, ITakeoffEntity from, int toIndex, ITakeoffEntity to)
        {
            ScrollTo(list, fromIndex, from);
            Point start = Center(list, Column(list, fromIndex), Row(list, from));
            Point end = Center(list, Column(list, toIndex), Row(list, to));
            Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
            Call(list, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, end.X, end.Y, 0));
            Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, end.X, end.Y, 0));
        }

        public void DoubleClick(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            Click(list, absoluteIndex, entity);
            Point point = Center(list, Column(list, absoluteIndex), Row(list, entity));
            Call(list, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, point.X, point.Y, 0));
        }

        /// <summary>Right-clicks a cell and returns the menu the list then shows.</summary>
        public ContextMenuStrip RightClick(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            Click(list, absoluteIndex, entity, MouseButtons.Right, Keys.None);
            return list.ContextMenuStrip;
        }

        /// <summary>Right-clicks a column header and returns the menu the list then shows.</summary>
        public ContextMenuStrip RightClickHeader(WorkbookTreeList list, int absoluteIndex)
        {
            ScrollBar bar = (ScrollBar)Field(Field(Workbook, "workbookTabControl1"), "mHScrollBar");
            if (bar.Value != 0)
            {
                int old = bar.Value;
                bar.Value = 0;
                Call(bar, "OnScroll", new ScrollEventArgs(ScrollEventType.First, old, 0, ScrollOrientation.HorizontalScroll));
            }
            Rectangle bounds = list.ViewInfo.ColumnsInfo[Column(list, absoluteIndex)].Bounds;
            Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, bounds.X + 4, bounds.Y + bounds.Height / 2, 0));
            return list.ContextMenuStrip;
        }

        /// <summary>The item of a menu by its text, in submenus too; null when there is none.</summary>
        public static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem == null)
                {
                    continue;
                }
                if (menuItem.Text == text)
                {
                    return menuItem;
                }
                ToolStripMenuItem inner = Item(menuItem.DropDownItems, text);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        /// <summary>Opens the cell's editor with F2, as the user does on the focused cell.</summary>
        public void StartEdit(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity)
        {
            Click(list, absoluteIndex, entity);
            Call(list, "OnKeyDown", new KeyEventArgs(Keys.F2));
            Assert.True(list.ActiveEditor != null, "no editor in column " + absoluteIndex + " of " + entity.Name + " focused " + (list.FocusedColumn == null ? -1 : list.FocusedColumn.AbsoluteIndex) + " visible " + Column(list, absoluteIndex).Visible + " allow " + Column(list, absoluteIndex).OptionsColumn.AllowEdit + " bounds " + list.ViewInfo.RowsInfo[Row(list, entity)][Column(list, absoluteIndex)].Bounds);
        }

        /// <summary>Types the value in the open editor and presses Enter.</summary>
        public void EndEdit(WorkbookTreeList list, object value)
        {
            list.ActiveEditor.EditValue = value;
            Call(list.ActiveEditor, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        /// <summary>Edits a cell: F2, the value, Enter.</summary>
        public void Edit(WorkbookTreeList list, int absoluteIndex, ITakeoffEntity entity, object value)
        {
            StartEdit(list, absoluteIndex, entity);
            EndEdit(list, value);
        }

        #endregion
    }
}
