using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
    /// <summary>The jobs of the File menu, each as a new user does it in the program's window.</summary>
    public class FileJobTests : IDisposable
    {
        private readonly FileWindow mWindow = new FileWindow();

        public void Dispose()
        {
            mWindow.Dispose();
        }

        private TakeoffEntityProcessor Processor
        {
            get { return mWindow.Instance.Project.EntityProcessor; }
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

        /// <summary>The titles of the top elements of the document tree.</summary>
        private List<string> DocumentTitles()
        {
            return mWindow.Instance.Project == null ? new List<string>() : mWindow.Instance.Project.DocumentManager.Elements.Select(e => e.Title).ToList();
        }

        [Fact]
        public void ANewProjectIsSavedClosedAndOpenedAgainFromTheMenuAndFromTheRecentList()
        {
            FileWindow.Answering(() => mWindow.Run(CommandIdentifiers.CMD_NEWPROJECT), FileWindow.Settings(false, "$", string.Empty));
            mWindow.Run(CommandIdentifiers.CMD_IMPORT, new string[] { Drawing("Ground floor"), Drawing("First floor") });
            Execute(CommandIdentifiers.CreateTakeoffGroupCmd, null);
            Execute(CommandIdentifiers.CreateItemCmd, null);
            ITakeoffGroup group = (ITakeoffGroup)Processor.RootEntity.Children[0];
            ITakeoffItem item = (ITakeoffItem)group.Children[0];
            string sheet = mWindow.Instance.Project.DocumentManager.Sections[0].Href;
            Processor.SetMeasuredValue(Processor.CreateObject(item, "Curb 1", sheet, null), TakeoffValueType.Length, 88);
            ICost material = (ICost)item.MaterialCost.Clone();
            material.UnitCost = 2.5;
            material.QuantityType = TakeoffQuantityType.One;
            Execute(CommandIdentifiers.CostModifyCmd, new TakeoffItemCostModifyContext(item, material, item.LaborCost, item.SubcontractorCost, item.EquipmentCost));
            Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(false));
            PaletteFixture.Field<TreeList>(mWindow.Palette, "mTakeoffTreeList").Columns.ColumnByName("Description").Width = 230;

            string file = mWindow.FilePath("Job one.xml");
            mWindow.Choose(CommandIdentifiers.CMD_SAVEAS, file);
            mWindow.Run(CommandIdentifiers.CMD_SAVE);
            Assert.False(mWindow.Instance.Project.IsDirty);
            mWindow.Run(CommandIdentifiers.CMD_CLOSE);
            Assert.Null(mWindow.Instance.Project);
            Assert.False(mWindow.Palette.Enabled);
            Assert.False(mWindow.Instance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVE).Enabled);
            Assert.Empty(DocumentTitles());

            mWindow.Run(CommandIdentifiers.CMD_OPEN, file);
            AssertOpened(file);
            mWindow.Run(CommandIdentifiers.CMD_CLOSE);
            Assert.Equal(file, mWindow.Form.RecentFiles[0]);
            mWindow.Form.ActiveRecentFileIndex = 0;
            mWindow.Run(CommandIdentifiers.CMD_RECENTFILE);
            AssertOpened(file);
        }

        /// <summary>The project of job one, as the palettes and the workbook show it once it is opened.</summary>
        private void AssertOpened(string file)
        {
            Assert.Equal(file, mWindow.Instance.Project.FilePath);
            Assert.False(mWindow.Instance.Project.IsDirty);
            Assert.Equal(new[] { "Ground floor", "First floor" }, DocumentTitles());
            ITakeoffGroup group = (ITakeoffGroup)Processor.RootEntity.Children[0];
            ITakeoffItem item = (ITakeoffItem)group.Children[0];
            PaletteFixture palette = mWindow.TakeoffList;
            Assert.True(mWindow.Palette.Enabled);
            Assert.Equal("New Group (1)", palette.Text(group, "Description"));
            palette.Expand(group);
            Assert.Equal("New Item (1)", palette.Text(item, "Description"));
            Assert.Equal(230, palette.Tree.Columns.ColumnByName("Description").Width);
            Assert.Equal(88.0, WorkbookWindow.Cell(mWindow.Workbook.SummaryTreeList, group, (int)SummaryViewColumn.QuantityValue));
            Assert.Equal(220.0, item.TotalCost);
            Assert.Equal(WorkbookFilter.Project, mWindow.Workbook.Filter);
            Assert.True(mWindow.Instance.TakeoffCore.GetCommandByIdentifier(CommandIdentifiers.CMD_SAVE).Enabled);
        }
    }
}
