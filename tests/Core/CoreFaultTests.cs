/*
 * Builds one small project through the core before each test: a Sitework group holding Curb,
 * measured at 88, and Paving, measured at 265.5 but given the unit ft2 for its first quantity, so
 * the group starts with items of two different units. The tests then change that project by
 * commands and read the result, either from the core's entities or from a workbook hosted on a
 * form. xUnit builds a new test object for each fact, so the constructor, and with it NewProject,
 * runs again before every test on the one shared instance.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Utilities.UOM;
using Autodesk.Takeoff.Workbook;
using Autodesk.Takeoff.Workbook.Processor;
using Autodesk.Takeoff.Workbook.TreeList;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Tests.Core
{
    /// <summary>
    /// The core's rules that the workbook showed wrong on a project built through the core: a move updates both
    /// parents, a group adds up only quantities of one unit, and the units that templates name are known.
    /// </summary>
    public class CoreFaultTests
    {
        private readonly TakeoffInstance mInstance = TestProgram.Instance;
        private readonly TakeoffEntityProcessor mProcessor;
        private readonly ITakeoffGroup mSitework;
        private readonly ITakeoffItem mCurb;
        private readonly ITakeoffItem mPaving;

        public CoreFaultTests()
        {
            mInstance.NewProject(Path.Combine(Path.GetTempPath(), "CoreFaultTests.xml"), false, "USD");
            mProcessor = mInstance.Project.EntityProcessor;
            mSitework = mProcessor.CreateGroup(null, "Sitework");
            mCurb = Measured(mSitework, "Curb", 88);
            mPaving = Measured(mSitework, "Paving", 265.5);
            // Without this ft2 unit both items would be in ft; the first two tests depend on the
            // mix, and the assert checks that the command was accepted.
            Assert.True(Execute(CommandIdentifiers.QuantityModifyCmd, new TakeoffEntityQuantityModifyContext(mPaving, TakeoffQuantityType.One, "Length", "ft2", false)));
        }

        /// <summary>
        /// Each item gets exactly one object, named after it with " 1" and placed on "sheet1",
        /// whose measured length is the only source of the item's quantity; for example, Curb gets
        /// Curb 1 at 88.
        /// </summary>
        private ITakeoffItem Measured(ITakeoffEntity group, string name, double length)
        {
            ITakeoffItem item = mProcessor.CreateItem(group, name);
            mProcessor.SetMeasuredValue(mProcessor.CreateObject(item, name + " 1", "sheet1", null), TakeoffValueType.Length, length);
            return item;
        }

        private bool Execute(string identifier, object context)
        {
            return mInstance.TakeoffCore.TakeoffCommandsManager.ExcuteCommand(identifier, context);
        }

        [Fact]
        public void MoveUpdatesTheOldGroupInTheWorkbook()
        {
            using (Form form = new Form())
            {
                // The workbook is hosted on a shown form, as in the program window, before its
                // summary rows are read.
                WorkbookControl workbook = (WorkbookControl)WorkbookProcessor.CreateWorkbookProcessor(mInstance, null).Workbook;
                form.Controls.Add(workbook);
                form.Show();
                Execute(CommandIdentifiers.WorkbookFilterChangedCmd, new WorkbookFilterChangedContext(false));
                ITakeoffGroup electrical = mProcessor.CreateGroup(null, "Electrical");

                mInstance.TakeoffCore.SelectionSet.Select(new ITakeoffEntity[] { mPaving });
                Assert.True(Execute(CommandIdentifiers.DragDopEntityCmd, new DragDropEntityCmdContext(electrical)));

                TreeListNode row = null;
                // The loop keeps the last node whose Tag is the Sitework group; if none matches,
                // row stays null and the indexer below throws.
                foreach (TreeListNode node in workbook.SummaryTreeList.Nodes)
                {
                    row = node.Tag == mSitework ? node : row;
                }
                // After the move Sitework holds only Curb, so its row shows 88 ft and no longer
                // includes the ft2 Paving.
                Assert.Equal(88.0, row[(int)SummaryViewColumn.QuantityValue]);
                Assert.Equal("ft", row[(int)SummaryViewColumn.QuantityUOM]);
                // Removing the workbook first keeps it from being disposed along with the form's
                // other controls when the using block ends.
                form.Controls.Remove(workbook);
            }
        }

        [Fact]
        public void GroupAddsUpOnlyQuantitiesOfOneUnit()
        {
            // With ft and ft2 under one group, the group adds nothing up: its value is 0 and its
            // unit is unknown.
            Assert.Equal(0.0, mSitework.Quantity1.Value);
            Assert.Equal(UnitOfMeasurement.UOMUnknown, mSitework.Quantity1.UOM);

            Execute(CommandIdentifiers.QuantityModifyCmd, new TakeoffEntityQuantityModifyContext(mPaving, TakeoffQuantityType.One, "Length", "ft", false));

            // Once both items are in ft, the group sums them: 88 + 265.5 = 353.5.
            Assert.Equal(353.5, mSitework.Quantity1.Value);
            Assert.Equal("ft", mSitework.Quantity1.UomAbbreviation);
        }

        [Fact]
        public void TemplateUnitNamesAreUnitsAndUnknownOnesAreRefused()
        {
            // SF, the name templates use, is taken as square foot for the formula Length*2.
            Assert.True(Execute(CommandIdentifiers.QuantityModifyCmd, new TakeoffEntityQuantityModifyContext(mCurb, TakeoffQuantityType.One, "Length*2", "SF", false)));
            Assert.Equal(UnitOfMeasurement.SquareFootFT2, mCurb.Quantity1.UOM);

            // An unknown unit makes the command return false and leaves both the formula and the
            // unit from the previous step.
            Assert.False(Execute(CommandIdentifiers.QuantityModifyCmd, new TakeoffEntityQuantityModifyContext(mCurb, TakeoffQuantityType.One, "Length", "XYZ", false)));
            Assert.Equal("Length*2", mCurb.Quantity1.Formula);
            Assert.Equal(UnitOfMeasurement.SquareFootFT2, mCurb.Quantity1.UOM);
        }
    }
}
