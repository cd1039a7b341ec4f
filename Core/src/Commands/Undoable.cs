using System.Collections.Generic;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Commands.Undoable
{
    /// <summary>Commands done and undone as one: undone in the reverse order.</summary>
    public class UndoableCommandBlock : UndoableCommand
    {
        private readonly List<UndoableCommand> mCommandList;

        /// <summary>Creates an empty block.</summary>
        public UndoableCommandBlock() : this(new List<UndoableCommand>())
        {
        }

        private UndoableCommandBlock(List<UndoableCommand> commands)
            : base(() => commands.ForEach(c => c.Execute()), () => { for (int i = commands.Count - 1; i >= 0; i--) { commands[i].Undo(); } })
        {
            mCommandList = commands;
        }

        /// <summary>The commands of the block.</summary>
        public IList<UndoableCommand> CommandList
        {
            get { return mCommandList; }
        }

        /// <summary>Adds a command to the block.</summary>
        public void AddCommand(UndoableCommand command)
        {
            mCommandList.Add(command);
        }
    }

    /// <summary>Renames a document element, and names it back on undo.</summary>
    public class ModifySectionNameCmd : UndoableCommand
    {
        /// <summary>Creates the command.</summary>
        public ModifySectionNameCmd(ITakeoffInstance instance, IDocumentElement element, string oldName, string newName)
            : base(() => element.Title = newName, () => element.Title = oldName)
        {
        }
    }

    /// <summary>Changes the description of a document element, and changes it back on undo.</summary>
    public class ModifySectionDescriptionCmd : UndoableCommand
    {
        /// <summary>Creates the command.</summary>
        public ModifySectionDescriptionCmd(ITakeoffInstance instance, IDocumentElement element, string oldDescription, string newDescription)
            : base(() => element.Description = newDescription, () => element.Description = oldDescription)
        {
        }
    }

    /// <summary>
    /// Changes the scale of a sheet, and changes it back on undo. Unless the sheet is already visited in the
    /// viewer at that scale, it is marked to be visited again; the project is marked as changed when asked.
    /// </summary>
    public class ModifySectionScaleCommand : UndoableCommand
    {
        /// <summary>Creates the command.</summary>
        public ModifySectionScaleCommand(ITakeoffInstance instance, ISheetSection section, SectionScaleProperties scale, bool visited, bool setDirty)
            : this(instance, section, section.Scale, scale, visited, setDirty)
        {
        }

        private ModifySectionScaleCommand(ITakeoffInstance instance, ISheetSection section, SectionScaleProperties oldScale, SectionScaleProperties scale, bool visited, bool setDirty)
            : base(() => Apply(instance, new ISheetSection[] { section }, s => s.Scale = scale, visited, setDirty),
                   () => Apply(instance, new ISheetSection[] { section }, s => s.Scale = oldScale, visited, setDirty))
        {
        }

        internal static void Apply(ITakeoffInstance instance, IList<ISheetSection> sections, System.Action<ISheetSection> change, bool visited, bool setDirty)
        {
            foreach (ISheetSection section in sections)
            {
                change(section);
                if (!visited)
                {
                    instance.TakeoffCore.SetSheetVisitingDirty(section.Href, true);
                }
            }
            if (setDirty && instance.ActiveProject != null)
            {
                instance.ActiveProject.IsDirty = true;
            }
        }
    }

    /// <summary>Changes the drawing unit of sheets, and changes each back on undo; visiting and marking as ModifySectionScaleCommand.</summary>
    public class ModifySectionUnitsCommand : UndoableCommand
    {
        /// <summary>Creates the command for one sheet.</summary>
        public ModifySectionUnitsCommand(ITakeoffInstance instance, ISheetSection section, UnitOfMeasurement unit, bool visited, bool setDirty)
            : this(instance, new ISheetSection[] { section }, unit, visited, setDirty)
        {
        }

        /// <summary>Creates the command for the sheets.</summary>
        public ModifySectionUnitsCommand(ITakeoffInstance instance, IList<ISheetSection> sections, UnitOfMeasurement unit, bool visited, bool setDirty)
            : this(instance, new List<ISheetSection>(sections), new List<ISheetSection>(sections).ConvertAll(s => s.DrawingUnit), unit, visited, setDirty)
        {
        }

        private ModifySectionUnitsCommand(ITakeoffInstance instance, List<ISheetSection> sections, List<UnitOfMeasurement> oldUnits, UnitOfMeasurement unit, bool visited, bool setDirty)
            : base(() => ModifySectionScaleCommand.Apply(instance, sections, s => s.DrawingUnit = unit, visited, setDirty),
                   () => ModifySectionScaleCommand.Apply(instance, sections, s => s.DrawingUnit = oldUnits[sections.IndexOf(s)], visited, setDirty))
        {
        }
    }

    /// <summary>Changes whether every sheet takes the project's default drawing unit, and that unit; back on undo.</summary>
    public class ModifyDrawingUnitBinding : UndoableCommand
    {
        /// <summary>Creates the command.</summary>
        public ModifyDrawingUnitBinding(ITakeoffInstance instance, ITakeoffProjectSettings settings, bool oldChecked, bool newChecked, UnitOfMeasurement oldUnit, UnitOfMeasurement newUnit)
            : base(() => Apply(settings, newChecked, newUnit), () => Apply(settings, oldChecked, oldUnit))
        {
        }

        private static void Apply(ITakeoffProjectSettings settings, bool isChecked, UnitOfMeasurement unit)
        {
            settings.DrawingUnitsDefaultCheckBoxChecked = isChecked;
            settings.DefaultUnitOfDrawingUnit = unit;
        }
    }
}
