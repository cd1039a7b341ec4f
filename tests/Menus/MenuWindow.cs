using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Tests.TakeoffList;
using Autodesk.Takeoff.UI.Forms;
using Window = Autodesk.Takeoff.Tests.MainWindow.MainWindow;

namespace Autodesk.Takeoff.Tests.Menus
{
    /// <summary>
    /// The main window of the run over a new project: sheets Ground floor (active), First floor and Ground floor rev
    /// B, group Concrete with items Curbs (objects Curb 1 and Curb 2, 88 and 12 ft on Ground floor) and Footings,
    /// and group Masonry with item Walls (object Wall 1, 40 ft). The menus are clicked as the user clicks them.
    /// </summary>
    internal sealed class MenuWindow
    {
        public readonly TakeoffForm Form = Window.Form;
        public readonly TakeoffInstance Instance = TestProgram.Instance;
        public readonly TakeoffProject Project;
        public readonly ISection GroundFloor;
        public readonly ISection FirstFloor;
        public readonly ITakeoffEntity Concrete;
        public readonly ITakeoffEntity Curbs;
        public readonly ITakeoffEntity Masonry;
        public readonly ITakeoffEntity Walls;

        public MenuWindow()
        {
            Project = Instance.NewProject(Path.Combine(Path.GetTempPath(), "MenuTests.xml"), false, "USD");
            GroundFloor = Sheet("Ground floor", "a\nb\n");
            FirstFloor = Sheet("First floor", "a\nc\nd\n");
            Sheet("Ground floor rev B", "a\n");
            Concrete = Processor.CreateGroup(Processor.RootEntity, "Concrete");
            Curbs = Processor.CreateItem(Concrete, "Curbs");
            Processor.SetMeasuredValue(Processor.CreateObject((ITakeoffItem)Curbs, "Curb 1", GroundFloor.Href, null), TakeoffValueType.Length, 88);
            Processor.SetMeasuredValue(Processor.CreateObject((ITakeoffItem)Curbs, "Curb 2", GroundFloor.Href, null), TakeoffValueType.Length, 12);
            Processor.CreateItem(Concrete, "Footings");
            Masonry = Processor.CreateGroup(Processor.RootEntity, "Masonry");
            Walls = Processor.CreateItem(Masonry, "Walls");
            Processor.SetMeasuredValue(Processor.CreateObject((ITakeoffItem)Walls, "Wall 1", GroundFloor.Href, null), TakeoffValueType.Length, 40);
            Documents.Activate(GroundFloor);
            Instance.Core.Commands.Clear();
            Application.DoEvents();
        }

        public TakeoffEntityProcessor Processor
        {
            get { return Project.EntityProcessor; }
        }

        public DocumentManager Documents
        {
            get { return Project.DocumentManager; }
        }

        private ISection Sheet(string title, string lines)
        {
            string file = Path.Combine(Path.GetTempPath(), title + ".pdf");
            File.WriteAllText(file, lines);
            return (ISection)Documents.Import(new string[] { file }, null, PasteStyle.After)[0];
        }

        /// <summary>Opens the menus of the path from the main menu and clicks the last item, as the user does.</summary>
        public void Menu(params string[] path)
        {
            Window.Click("Main Menu", path);
        }

        /// <summary>The item of the path, with the menus above it opened (and their state worked out) as the user opens them.</summary>
        public ToolStripItem Item(params string[] path)
        {
            ToolStripItemCollection items = Window.Bar("Main Menu").Items;
            ((ToolStripDropDownItem)Window.Item(items, path[0])).HideDropDown();
            ToolStripItem item = null;
            foreach (string caption in path)
            {
                item = Window.Item(items, caption);
                if (item is ToolStripDropDownItem && caption != path.Last())
                {
                    ((ToolStripDropDownItem)item).ShowDropDown();
                    items = ((ToolStripDropDownItem)item).DropDownItems;
                }
            }
            Application.DoEvents();
            return item;
        }

        /// <summary>
        /// The user works in the takeoff list palette: its rows get the focus. The palette's own tests show it on a
        /// window of their own; it is put back in the main window first.
        /// </summary>
        public void WorkInTakeoffList()
        {
            Window.Palette("Takeoff List").ControlContainer.Controls.Add(Form.TakeoffListPalette.Control);
            Form.ActiveControl = PaletteFixture.Field<Control>(Form.TakeoffListPalette, "mTakeoffTreeList");
        }

        /// <summary>The user works in the documents palette: its rows get the focus.</summary>
        public void WorkInDocuments()
        {
            Form.ActiveControl = PaletteFixture.Field<Control>(Form.HContentBrowser, "mTreeList");
        }

        /// <summary>The form shown (not modal) with the title; null when there is none.</summary>
        public static Form Shown(string title)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Text == title);
        }

        /// <summary>The control of the type in the form that matches; null when there is none.</summary>
        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control is T && match((T)control) ? (T)control : Find(control, match);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
