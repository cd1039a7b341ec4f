using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Tests.TakeoffList;
using Autodesk.Takeoff.Tests.Workbook;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Processor;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Tests.FileMenu
{
    /// <summary>The jobs of the File menu, each as a new user does it in the program's main window.</summary>
    public class FileJobTests : IDisposable
    {
        private readonly FileWindow mWindow = new FileWindow();

        public void Dispose()
        {
            mWindow.Dispose();
        }

        private TakeoffEntityProcessor Processor
        {
            get { return mWindow.Processor; }
        }

        private void Execute(string identifier, object context)
        {
            mWindow.Instance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(identifier, context);
        }

        /// <summary>A drawing file in the test's folder.</summary>
        private string Drawing(string title)
        {
            string file = mWindow.FilePath(title + ".pdf");
            System.IO.File.WriteAllText(file, title);
            return file;
        }

        [Fact]
        public void ANewProjectIsSavedClosedAndOpenedAgainFromTheMenuAndFromTheRecentList()
        {
            FileWindow.Answering(() => mWindow.Menu("New Project..."), FileWindow.Settings(false, "$", string.Empty));
            mWindow.Choose(CommandIdentifiers.CMD_IMPORT, new string[] { Drawing("Ground floor"), Drawing("First floor") });
            mWindow.Menu("Import", "Sheets...");
            TreeList palette = PaletteFixture.Field<TreeList>(mWindow.Form.TakeoffListPalette, "mTakeoffTreeList");
            PaletteFixture.Call(mWindow.Form.TakeoffListPalette, "mNewGroupButton_Click", null, EventArgs.Empty);
            palette.CloseEditor();
            PaletteFixture.Call(mWindow.Form.TakeoffListPalette, "mNewItemButton_Click", null, EventArgs.Empty);
            palette.CloseEditor();
            ITakeoffGroup group = (ITakeoffGroup)Processor.RootEntity.Children[0];
            ITakeoffItem item = (ITakeoffItem)group.Children[0];
            string sheet = mWindow.Instance.Project.DocumentManager.Sections[0].Href;
            Processor.SetMeasuredValue(Processor.CreateObject(item, "Curb 1", sheet, null), TakeoffValueType.Length, 88);
            ICost material = (ICost)item.MaterialCost.Clone();
            material.UnitCost = 2.5;
            material.QuantityType = TakeoffQuantityType.One;
            Execute(CommandIdentifiers.CostModifyCmd, new TakeoffItemCostModifyContext(item, material, item.LaborCost, item.SubcontractorCost, item.EquipmentCost));
            Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(false));
            palette.Columns["Description"].SortOrder = SortOrder.Descending;
            PaletteFixture.Call(mWindow.Form.TakeoffListPalette, "ToolStripShowObjectsClick", null, EventArgs.Empty);

            string file = mWindow.FilePath("Job one.xml");
            mWindow.Choose(CommandIdentifiers.CMD_SAVEAS, file);
            mWindow.Menu("Save");
            Assert.False(mWindow.Instance.Project.IsDirty);
            mWindow.Menu("Close");
            Assert.Null(mWindow.Instance.Project);
            Assert.False(mWindow.Form.TakeoffListPalette.Control.Enabled);
            Assert.False(mWindow.Instance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVE).Enabled);
            Assert.Empty(mWindow.Documents());

            mWindow.Choose(CommandIdentifiers.CMD_OPEN, file);
            mWindow.Menu("Open...");
            AssertOpened(file);
            mWindow.Menu("Close");
            mWindow.Menu("Open Recent", "1 Job one.xml");
            AssertOpened(file);
        }

        /// <summary>The project of job one, as the palettes and the workbook show it once it is opened.</summary>
        private void AssertOpened(string file)
        {
            Assert.Equal(file, mWindow.Instance.Project.FilePath);
            Assert.False(mWindow.Instance.Project.IsDirty);
            Assert.Equal(new[] { "First floor", "Ground floor" }, mWindow.Documents());
            ITakeoffGroup group = (ITakeoffGroup)Processor.RootEntity.Children[0];
            ITakeoffItem item = (ITakeoffItem)group.Children[0];
            Assert.True(mWindow.Form.TakeoffListPalette.Control.Enabled);
            Assert.Equal("New Group (1)", mWindow.TakeoffList(group, "Description"));
            Assert.Equal(SortOrder.Descending, PaletteFixture.Field<TreeList>(mWindow.Form.TakeoffListPalette, "mTakeoffTreeList").Columns["Description"].SortOrder);
            Assert.False(mWindow.Form.TakeoffListPalette.ShowObject);
            Assert.Equal(88.0, WorkbookWindow.Cell(mWindow.Workbook.SummaryTreeList, group, (int)SummaryViewColumn.QuantityValue));
            Assert.Equal(220.0, item.TotalCost);
            Assert.Equal(WorkbookFilter.Project, mWindow.Workbook.Filter);
            Assert.True(mWindow.Instance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVE).Enabled);
        }
    }
}
