using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette;
using Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.Filter;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

namespace Autodesk.Takeoff.Tests.TakeoffList
{
    /// <summary>
    /// The rules the palette's jobs rest on: the word, type, mapping and date filters, the uniqueness of work
    /// breakdown codes, where rows may be dropped, and when the menu items are enabled.
    /// </summary>
    public class TakeoffListRuleTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test starts from its
        /// own palette and project.
        /// </summary>
        private readonly PaletteFixture f = new PaletteFixture();

        /// <summary>
        /// Builds a word filter with the strategy and asks it about a single entity.
        /// </summary>
        private static bool Words(string words, DataViewContainWordStrategy strategy, ITakeoffEntity entity)
        {
            return new DataViewContainWord(words, strategy).InFilter(entity);
        }

        [Fact]
        public void WordFiltersMatchAllWordsTheExactPhraseOrAnyWordAndAQuotedName()
        {
            ITakeoffEntity curb2 = f.Curb.Children[1];
            // All the words must appear, in any order and whatever their case; "3" does not occur
            // in "Curb 2", so the second query fails.
            Assert.True(Words("2 CURB", new DataViewContainAllWordsStrategy(), curb2));
            Assert.False(Words("curb 3", new DataViewContainAllWordsStrategy(), curb2));
            // The exact phrase may match part of the name and ignores case, but the words must
            // keep their order.
            Assert.True(Words("urb 2", new DataViewContainExactPhraseStrategy(), curb2));
            Assert.False(Words("2 curb", new DataViewContainExactPhraseStrategy(), curb2));
            // With this strategy, one word from the list is enough.
            Assert.True(Words("slab curb", new DataViewContainAtLeastOneWordStrategy(), curb2));
            Assert.False(Words("slab wall", new DataViewContainAtLeastOneWordStrategy(), curb2));

            // A quoted phrase is compared with its case, so only "Curb 2" spelled exactly matches.
            Assert.True(Words("\"Curb 2\"", new DataViewContainAllWordsStrategy(), curb2));
            Assert.False(Words("\"curb 2\"", new DataViewContainAllWordsStrategy(), curb2));
            // Punctuation is kept as part of a word, and a lone bracket matches nothing rather
            // than failing.
            Assert.False(Words("b.2", new DataViewContainAllWordsStrategy(), curb2));
            Assert.False(Words("(", new DataViewContainAllWordsStrategy(), curb2));
            Assert.False(Words("Sitework", new DataViewContainAllWordsStrategy(), f.Sitework));
        }

        [Fact]
        public void TypeFilterMatchesItemsAndObjectsOfTheType()
        {
            // An item and its objects both match the item's type.
            ADataView linear = new DataViewObjectType(new LinearObject());
            ADataView undefined = new DataViewObjectType(new UndefinedObject());
            Assert.True(linear.InFilter(f.Curb));
            Assert.True(linear.InFilter(f.Curb.Children[0]));
            Assert.False(linear.InFilter(f.Paving));
            Assert.False(linear.InFilter(f.Walls.Children[0]));
            Assert.True(undefined.InFilter(f.Walls));
            Assert.True(undefined.InFilter(f.Walls.Children[0]));
            Assert.False(undefined.InFilter(f.Sitework));
        }

        [Fact]
        public void MappingFilterMatchesObjectsMappedToTheProperty()
        {
            ITakeoffObject wall1 = (ITakeoffObject)f.Walls.Children[0];
            MapInfo length = new MapInfo();
            length.DimensionName = "Length";
            length.MappingPropertyName = "Perimeter";
            Dictionary<ITakeoffObject, IList<MapInfo>> maps = new Dictionary<ITakeoffObject, IList<MapInfo>>();
            maps[wall1] = new[] { length };
            // The mapping goes through the core as a command so that undo can take it back
            // afterwards.
            f.Instance.TakeoffCore.OnCommandEvent(new MapObjectCommand(f.Instance, maps));

            Assert.Equal(5.0, wall1.GetValue(TakeoffValueType.Length).Value);
            // The property name is compared without case, and only the wall that was mapped
            // matches.
            Assert.True(new DataViewMap("PERIMETER").InFilter(wall1));
            Assert.False(new DataViewMap("perimeter").InFilter(f.Walls.Children[1]));
            Assert.False(new DataViewMap("material").InFilter(wall1));

            f.Instance.Core.Commands.Undo();
            Assert.False(new DataViewMap("perimeter").InFilter(wall1));
        }

        [Fact]
        public void DateFilterMatchesEntitiesChangedWithinTheSpan()
        {
            Assert.True(new DataViewModifyDate(new ModifiedTimeSpan(BuiltInTimeSpan.Last24Hours, 1)).InFilter(f.Curb));
            // Sitework is not matched even by AnyTime, although AnyTime accepts a span of 800 days
            // below.
            Assert.False(new DataViewModifyDate(new ModifiedTimeSpan(BuiltInTimeSpan.AnyTime, 0)).InFilter(f.Sitework));
            // 25 hours falls outside a 24-hour span but inside a 36-hour one; 8 days falls outside
            // a week.
            Assert.False(new ModifiedTimeSpan(BuiltInTimeSpan.Last24Hours, 1).InTimeSpan(TimeSpan.FromHours(25)));
            Assert.True(new ModifiedTimeSpan(BuiltInTimeSpan.Last36Hours, 2).InTimeSpan(TimeSpan.FromHours(25)));
            Assert.False(new ModifiedTimeSpan(BuiltInTimeSpan.PastWeek, 4).InTimeSpan(TimeSpan.FromDays(8)));
            Assert.True(new ModifiedTimeSpan(BuiltInTimeSpan.AnyTime, 0).InTimeSpan(TimeSpan.FromDays(800)));
        }

        [Fact]
        public void WbsIsUniqueAmongTheSiblingsOfGroupsAndItems()
        {
            // Item names clash whatever their case, a blank group name is refused, and objects may
            // share a name.
            Assert.False(EntityNameValidator.CheckName("B", new[] { "a", "b" }, NameType.Item));
            Assert.False(EntityNameValidator.CheckName(" ", new string[0], NameType.Group));
            Assert.True(EntityNameValidator.CheckName("b", new[] { "a", "b" }, NameType.Object));

            f.Expand(f.Sitework);
            f.Expand(f.Electrical);
            // DoValidate checks the focused cell, so the WBS column and the node are focused
            // before each call.
            f.Tree.FocusedColumn = f.Tree.Columns["WBS"];
            f.Tree.FocusedNode = f.Node(f.Paving);
            Assert.False((bool)PaletteFixture.Call(f.Tree, "DoValidate", "1"));
            Assert.True((bool)PaletteFixture.Call(f.Tree, "DoValidate", "3"));
            f.Tree.FocusedNode = f.Node(f.Walls);
            Assert.True((bool)PaletteFixture.Call(f.Tree, "DoValidate", "2"));
        }

        [Fact]
        public void RowsDropOnlyWhereTheyMayBeHeld()
        {
            ITakeoffEntity curb1 = f.Curb.Children[0];
            // The root holds items but not objects, nothing holds the root, an object holds
            // nothing, and Paving refuses Curb's object.
            Assert.True(f.Processor.RootEntity.CanAddChild(f.Curb));
            Assert.False(f.Processor.RootEntity.CanAddChild(curb1));
            Assert.False(f.Sitework.CanAddChild(f.Processor.RootEntity));
            Assert.False(f.Paving.CanAddChild(curb1));
            Assert.False(curb1.CanAddChild(f.Curb.Children[1]));

            f.Expand(f.Sitework);
            f.Expand(f.Curb);
            f.Expand(f.Electrical);
            f.Expand(f.Walls);
            // The tree reads the dragged nodes from the data stored under this type.
            DataObject data = new DataObject();
            data.SetData(typeof(List<TreeListNode>), new List<TreeListNode> { f.Node(f.Curb) });
            DragEventArgs enter = new DragEventArgs(data, 1, 0, 0, DragDropEffects.All, DragDropEffects.None);
            PaletteFixture.Call(f.Tree, "OnDragEnter", enter);
            Assert.Equal(DragDropEffects.All, enter.Effect);

            // An object can't be dropped onto a group.
            Assert.Equal(DragDropEffects.None, f.Drag(curb1, f.Electrical).Effect);

            ITakeoffEntity wall1 = f.Walls.Children[0];
            // Wall 1 dropped onto Curb is accepted and becomes a linear object, appended after
            // Curb's three objects as index 3.
            DragEventArgs defining = f.Drag(wall1, f.Curb);
            Assert.Equal(DragDropEffects.All, defining.Effect);
            PaletteFixture.Call(f.Tree, "OnDragDrop", defining);
            Assert.IsAssignableFrom<ILinearTakeoffObject>(f.Curb.Children[3]);
            Assert.Equal("Wall 1", f.Curb.Children[3].Name);

            // A locked entity can't be dragged at all.
            f.Processor.SetLocked(new ITakeoffEntity[] { f.Paving }, true);
            Assert.Equal(DragDropEffects.None, f.Drag(f.Paving, f.Electrical).Effect);
        }

        private bool Enabled(string option, params ITakeoffEntity[] selection)
        {
            // The selection is set first, because the Options click reads it to enable the menu
            // items.
            f.Instance.TakeoffCore.SelectionSet.Select(selection);
            PaletteFixture.Call(f.Palette, "mToolStrip_OptionsClicked", null, EventArgs.Empty);
            return PaletteFixture.Field<TakeoffToolStrip>(f.Palette, "mToolStrip").Options[option].Enabled;
        }

        [Fact]
        public void MenuItemsAreEnabledForTheSelectionTheyApplyTo()
        {
            ITakeoffEntity curb1 = f.Curb.Children[0];
            ITakeoffEntity wall1 = f.Walls.Children[0];
            // Merge takes groups only, Create Object from Selection takes objects of one item,
            // Select All Instances takes a single item, and Views takes an object.
            Assert.True(Enabled("Merge", f.Sitework, f.Electrical));
            Assert.False(Enabled("Merge", f.Sitework, f.Curb));
            Assert.True(Enabled("Create Object from Selection", curb1, f.Curb.Children[1]));
            Assert.False(Enabled("Create Object from Selection", curb1, wall1));
            Assert.True(Enabled("Select All Instances", f.Curb));
            Assert.False(Enabled("Select All Instances", f.Curb, f.Paving));
            Assert.True(Enabled("Views", curb1));
            Assert.False(Enabled("Views", f.Curb));
            Assert.True(Enabled("Assign", f.Walls));
            Assert.False(Enabled("Assign", f.Curb));
            Assert.False(Enabled("Unassign", f.Paving));
            Assert.False(Enabled("Assimilate All Assigned Items"));

            f.Expand(f.Sitework);
            f.Expand(f.Electrical);
            // Dropping Walls onto Paving assigns it: Paving is marked as assigned, and Walls drops
            // out of the visible rows.
            DragEventArgs assign = f.Drag(f.Walls, f.Paving);
            PaletteFixture.Call(f.Tree, "OnDragDrop", assign);
            Assert.True(f.Paving.Assigned);
            Assert.Equal(-1, f.Tree.GetVisibleIndexByNode(f.Node(f.Walls)));
            Assert.True(Enabled("Unassign", f.Paving));
            Assert.True(Enabled("Assimilate All Assigned Items"));

            // A locked entity anywhere in the selection disables Delete and Duplicate.
            f.Processor.SetLocked(new ITakeoffEntity[] { f.Curb }, true);
            Assert.True(Enabled("Delete", f.Paving));
            Assert.False(Enabled("Delete", f.Paving, f.Curb));
            Assert.False(Enabled("Duplicate", f.Curb));
        }
    }
}
