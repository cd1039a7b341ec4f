/*
 * Registers a factory for each core command that turns a context into an UndoableCommand pairing a
 * change with its undo. A factory returns null when the context has the wrong type, its entity is
 * missing or of the wrong class, or no project is open. Register must run first because it stores
 * the instance that every factory reads for the project, processor, events and selection. Most
 * factories read the old state when the command is built and route both directions through
 * Updating. Quantity edits instead record state in a QuantitySnapshot while the change runs and
 * replay it in reverse on undo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Commands
{
    /// <summary>
    /// The commands of the core: each makes, from its context, the change of the model and the change back.
    /// </summary>
    internal static class CoreCommands
    {
        /// <summary>
        /// Set by Register and read when each command is built; commands capture what they read
        /// then, so a built command keeps using that project's processor.
        /// </summary>
        private static TakeoffInstance mInstance;

        internal static void Register(TakeoffCommandsManager manager, TakeoffInstance instance)
        {
            mInstance = instance;
            // The reader casts to TakeoffEntity to get WBS, so the context entity must be of that
            // class.
            manager.RegisterHandler(CommandIdentifiers.WBSModifyCmd, Text<TakeoffEntityWBSModifyContext>(e => ((TakeoffEntity)e).WBS, (p, l, t) => p.SetWBS(l, t)));
            manager.RegisterHandler(CommandIdentifiers.NameModifyCmd, Text<TakeoffEntityNameModifyContext>(e => e.Name, (p, l, t) => p.SetName(l, t)));
            manager.RegisterHandler(CommandIdentifiers.RemarksModifyCmd, Text<TakeoffEntityRemarksModifyContext>(e => e.Remarks, (p, l, t) => p.SetRemarks(l, t)));
            manager.RegisterHandler(CommandIdentifiers.ComplexityModifyCmd, ComplexityModify);
            manager.RegisterHandler(CommandIdentifiers.CostModifyCmd, CostModify);
            manager.RegisterHandler(CommandIdentifiers.TimeModifyCmd, TimeModify);
            manager.RegisterHandler(CommandIdentifiers.QuantityModifyCmd, QuantityModify);
            manager.RegisterHandler(CommandIdentifiers.AutoFillFormulaCmd, AutoFillFormula);
            manager.RegisterHandler(CommandIdentifiers.ObjectPropertyModfiyCmd, ObjectPropertyModify);
            manager.RegisterHandler(CommandIdentifiers.ResetValueCmd, ResetValue);
            manager.RegisterHandler(CommandIdentifiers.TakeoffValueModifyCmd, TakeoffValueModify);
            manager.RegisterHandler(CommandIdentifiers.DimensionUnitChangedCmd, DimensionUnitChanged);
            manager.RegisterHandler(CommandIdentifiers.WorkbookFilterChangedCmd, WorkbookFilterChanged);
            manager.RegisterHandler(CommandIdentifiers.AddComponentCmd, AddComponent);
            manager.RegisterHandler(CommandIdentifiers.ShowPropertiesCmd, ShowProperties);
        }

        /// <summary>
        /// Null when no project is open; factories that need the processor then return no command.
        /// </summary>
        private static TakeoffEntityProcessor Processor
        {
            get { return mInstance.Project != null ? mInstance.Project.EntityProcessor : null; }
        }

        /// <summary>A command that sets a text of an entity, and sets the old text back on undo.</summary>
        private static Func<object, UndoableCommand> Text<T>(Func<ITakeoffEntity, string> read, Action<TakeoffEntityProcessor, IList<ITakeoffEntity>, string> write)
            where T : TakeoffEntityTextContext
        {
            // The checks and the read of the old text happen when the command is built, not when
            // it runs. Example: renaming "Wall" to "Slab" gives a change that writes "Slab" and an
            // undo that writes "Wall".
            return context =>
            {
                T text = context as T;
                TakeoffEntityProcessor processor = Processor;
                if (text == null || processor == null || text.Entity == null)
                {
                    return null;
                }
                // The processor setters take a list, so the single entity is wrapped in a
                // one-element array.
                IList<ITakeoffEntity> entities = new ITakeoffEntity[] { text.Entity };
                string old = read(text.Entity);
                return new UndoableCommand(() => write(processor, entities, text.Text), () => write(processor, entities, old));
            };
        }

        /// <summary>A command that runs a change and its undo, each followed by OnEntityUpdated for the entities.</summary>
        private static UndoableCommand Updating(IEnumerable<ITakeoffEntity> entities, Action change, Action undo)
        {
            TakeoffEntityProcessor processor = Processor;
            if (processor == null)
            {
                return null;
            }
            // Copying fixes the set of entities when the command is built, so later changes to the
            // caller's collection, such as a context dictionary, do not change who is notified.
            List<ITakeoffEntity> list = new List<ITakeoffEntity>(entities);
            // Updated runs after both the change and the undo, so views refresh in either
            // direction.
            return new UndoableCommand(() => { change(); processor.Updated(list); }, () => { undo(); processor.Updated(list); });
        }

        private static UndoableCommand ComplexityModify(object context)
        {
            ModifyComplexityCmdContext c = context as ModifyComplexityCmdContext;
            TakeoffObject obj = c != null ? c.Entity as TakeoffObject : null;
            if (obj == null)
            {
                return null;
            }
            // The old complexity is read at build time, and undo writes exactly that value back.
            double old = obj.Complexity;
            return Updating(new ITakeoffEntity[] { obj }, () => obj.Complexity = c.Complexity, () => obj.Complexity = old);
        }

        private static UndoableCommand CostModify(object context)
        {
            TakeoffItemCostModifyContext c = context as TakeoffItemCostModifyContext;
            TakeoffItem item = c != null ? c.Entity as TakeoffItem : null;
            if (item == null)
            {
                return null;
            }
            // The old costs are kept in the same order as the context's Costs array (material,
            // labor, subcontractor, equipment), so one setter serves both directions.
            ICost[] old = new ICost[] { item.MaterialCost, item.LaborCost, item.SubcontractorCost, item.EquipmentCost };
            Action<ICost[]> set = costs =>
            {
                // A null entry keeps the current cost, so a context can change only some costs;
                // the undo array is read from the item and passes through the same rule.
                item.MaterialCost = costs[0] ?? item.MaterialCost;
                item.LaborCost = costs[1] ?? item.LaborCost;
                item.SubcontractorCost = costs[2] ?? item.SubcontractorCost;
                item.EquipmentCost = costs[3] ?? item.EquipmentCost;
            };
            return Updating(new ITakeoffEntity[] { item }, () => set(c.Costs), () => set(old));
        }

        private static UndoableCommand TimeModify(object context)
        {
            TakeoffItemTimeModifyContext c = context as TakeoffItemTimeModifyContext;
            TakeoffItem item = c != null ? c.Entity as TakeoffItem : null;
            // A null time yields no command, whereas a null cost means that cost is kept.
            if (item == null || c.Time == null)
            {
                return null;
            }
            ITime old = item.Time;
            return Updating(new ITakeoffEntity[] { item }, () => item.Time = c.Time, () => item.Time = old);
        }

        /// <summary>The quantity of the entity that the type names; null for a type that names none.</summary>
        private static Quantity GetQuantity(ITakeoffEntity entity, TakeoffQuantityType type)
        {
            // Only One and Two map to a quantity, and any other type gives null; the cast requires
            // both quantities to be Quantity instances.
            return (Quantity)(type == TakeoffQuantityType.One ? entity.Quantity1 : (type == TakeoffQuantityType.Two ? entity.Quantity2 : null));
        }

        /// <summary>Keeps the formulas and units of quantities, to set them back on undo.</summary>
        private class QuantitySnapshot
        {
            /// <summary>
            /// Each entry holds DefaultFormula, OverrideFormula and UOM in that order, which
            /// Restore reads back by index.
            /// </summary>
            private readonly List<KeyValuePair<Quantity, object[]>> mStates = new List<KeyValuePair<Quantity, object[]>>();

            internal void Keep(Quantity quantity)
            {
                mStates.Add(new KeyValuePair<Quantity, object[]>(quantity, new object[] { quantity.DefaultFormula, quantity.OverrideFormula, quantity.UOM }));
            }

            internal void Restore()
            {
                // Restoring from last to first means that when one quantity was kept more than
                // once, for example by a type listed twice, the earliest saved state is applied
                // last and wins.
                for (int i = mStates.Count - 1; i >= 0; i--)
                {
                    Quantity quantity = mStates[i].Key;
                    quantity.DefaultFormula = (string)mStates[i].Value[0];
                    quantity.OverrideFormula = (string)mStates[i].Value[1];
                    quantity.UOM = (UnitOfMeasurement)mStates[i].Value[2];
                }
            }
        }

        /// <summary>
        /// Sets a quantity: an override formula (empty drops it), or the default formula, which an item hands on to
        /// its objects that had its old one; a unit given is set too.
        /// </summary>
        private static void SetQuantity(ITakeoffEntity entity, TakeoffQuantityType type, string formula, string unit, bool isOverride, QuantitySnapshot snapshot)
        {
            // Quantity types other than One and Two are skipped without error.
            Quantity quantity = GetQuantity(entity, type);
            if (quantity == null)
            {
                return;
            }
            // Null is treated as empty, and leading '=' signs are dropped, so "=A*B" and "A*B"
            // store the same formula.
            formula = (formula ?? string.Empty).TrimStart('=');
            UnitOfMeasurement uom = UOMStringConverter.ConvertStringToUOM(unit);
            List<Quantity> changed = new List<Quantity>();
            changed.Add(quantity);
            // A default formula set on an item that is not a component is handed on to children
            // whose default matches the item's old default. The comparison runs before anything is
            // changed. Example: when an item's default "L" becomes "L*2", a child with "L" also
            // gets "L*2", while a child with "A" keeps "A".
            if (!isOverride && entity is TakeoffItem && !(entity is TakeoffComponent))
            {
                foreach (ITakeoffEntity child in entity.Children)
                {
                    Quantity childQuantity = GetQuantity(child, type);
                    if (childQuantity.DefaultFormula == quantity.DefaultFormula)
                    {
                        changed.Add(childQuantity);
                    }
                }
            }
            foreach (Quantity q in changed)
            {
                // Each quantity is kept just before it changes, so the snapshot holds exactly what
                // undo must put back.
                snapshot.Keep(q);
                if (isOverride)
                {
                    // An empty override becomes null, which drops the override; a default formula,
                    // by contrast, is stored even when empty.
                    q.OverrideFormula = formula.Length > 0 ? formula : null;
                }
                else
                {
                    q.DefaultFormula = formula;
                }
                // A unit that converts to UOMUnknown leaves the quantity's unit as it is.
                if (uom != UnitOfMeasurement.UOMUnknown)
                {
                    q.UOM = uom;
                }
            }
        }

        private static UndoableCommand QuantityModify(object context)
        {
            TakeoffEntityQuantityModifyContext c = context as TakeoffEntityQuantityModifyContext;
            // Validation happens at build time: a missing quantity or a non-blank unit that names
            // no known unit yields no command.
            if (c == null || c.Entity == null || GetQuantity(c.Entity, c.QuantityType) == null || !IsUnit(c.Unit))
            {
                return null;
            }
            // The snapshot starts empty and is filled each time the change runs. On redo it gains
            // entries again, but the reverse restore still ends on the first-saved state.
            QuantitySnapshot snapshot = new QuantitySnapshot();
            return Updating(new ITakeoffEntity[] { c.Entity },
                () => SetQuantity(c.Entity, c.QuantityType, c.Formula, c.Unit, c.IsOverride, snapshot), snapshot.Restore);
        }

        /// <summary>Whether the text names a unit, or names none (which keeps the unit).</summary>
        private static bool IsUnit(string unit)
        {
            // Blank text is accepted and keeps the unit; any other text must convert to a known
            // unit. Example: "" gives true, and an unrecognized name gives false.
            return string.IsNullOrWhiteSpace(unit) || UOMStringConverter.ConvertStringToUOM(unit) != UnitOfMeasurement.UOMUnknown;
        }

        private static UndoableCommand AutoFillFormula(object context)
        {
            AutoFillFormulaContext c = context as AutoFillFormulaContext;
            if (c == null || c.Quantities == null || !IsUnit(c.Unit))
            {
                return null;
            }
            QuantitySnapshot snapshot = new QuantitySnapshot();
            // Every key is notified, including an entity whose list of types is empty.
            return Updating(c.Quantities.Keys, () =>
            {
                foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffQuantityType>> pair in c.Quantities)
                {
                    foreach (TakeoffQuantityType type in pair.Value)
                    {
                        // Auto-fill writes only override formulas, so an item never hands the
                        // formula on to its children here.
                        SetQuantity(pair.Key, type, c.Formula, c.Unit, true, snapshot);
                    }
                }
            }, snapshot.Restore);
        }

        private static UndoableCommand ObjectPropertyModify(object context)
        {
            ObjectPropertyModifyContext c = context as ObjectPropertyModifyContext;
            TakeoffObject obj = c != null ? c.Entity as TakeoffObject : null;
            if (obj == null || c.Property == null)
            {
                return null;
            }
            // Equality finds the object's own copy of the property, so the change lands on the
            // instance the object holds; if none matches, the context's property is changed
            // instead.
            InstanceDwfProperty property = obj.AllProperties.Find(p => p.Equals(c.Property)) ?? c.Property;
            string old = property.OverrideNativeValue;
            // The value is stored as invariant-culture text, so 1.5 is written "1.5" in any
            // locale.
            return Updating(new ITakeoffEntity[] { obj },
                () => property.OverrideNativeValue = c.Value.ToString(CultureInfo.InvariantCulture), () => property.OverrideNativeValue = old);
        }

        private static UndoableCommand ResetValue(object context)
        {
            ResetValueContext c = context as ResetValueContext;
            if (c == null)
            {
                return null;
            }
            // Old overrides of measured values and properties are read now, at build time, while
            // quantity state is recorded in the snapshot as the reset runs.
            List<ITakeoffEntity> entities = new List<ITakeoffEntity>();
            List<KeyValuePair<DimensionValue, double?>> values = new List<KeyValuePair<DimensionValue, double?>>();
            List<KeyValuePair<InstanceDwfProperty, string>> properties = new List<KeyValuePair<InstanceDwfProperty, string>>();
            QuantitySnapshot snapshot = new QuantitySnapshot();
            if (c.Dimensions != null)
            {
                foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffValueType>> pair in c.Dimensions)
                {
                    entities.Add(pair.Key);
                    foreach (TakeoffValueType type in pair.Value)
                    {
                        // Each key must be a TakeoffEntity; a value type the entity has no value
                        // for is skipped.
                        DimensionValue value = ((TakeoffEntity)pair.Key).Dimension(type);
                        if (value != null)
                        {
                            // The current override, which is null when none is set, is kept for
                            // undo.
                            values.Add(new KeyValuePair<DimensionValue, double?>(value, value.Override));
                        }
                    }
                }
            }
            if (c.Properties != null)
            {
                foreach (KeyValuePair<ITakeoffObject, ICollection<InstanceDwfProperty>> pair in c.Properties)
                {
                    entities.Add(pair.Key);
                    foreach (InstanceDwfProperty property in pair.Value)
                    {
                        // As in ObjectPropertyModify, the object's own copy of the property is
                        // preferred over the one given.
                        InstanceDwfProperty own = ((TakeoffObject)pair.Key).AllProperties.Find(p => p.Equals(property)) ?? property;
                        properties.Add(new KeyValuePair<InstanceDwfProperty, string>(own, own.OverrideNativeValue));
                    }
                }
            }
            if (c.Quantities != null)
            {
                // Quantity keys are added only for notification; an entity listed in several maps
                // appears more than once.
                entities.AddRange(c.Quantities.Keys);
            }
            return Updating(entities, () =>
            {
                values.ForEach(v => v.Key.Override = null);
                properties.ForEach(p => p.Key.OverrideNativeValue = null);
                if (c.Quantities != null)
                {
                    foreach (KeyValuePair<ITakeoffEntity, ICollection<TakeoffQuantityType>> pair in c.Quantities)
                    {
                        foreach (TakeoffQuantityType type in pair.Value)
                        {
                            // An empty override formula drops each quantity override, and the
                            // snapshot records each state first.
                            SetQuantity(pair.Key, type, string.Empty, string.Empty, true, snapshot);
                        }
                    }
                }
            }, () =>
            {
                // Undo writes the saved overrides back, then replays the quantity snapshot.
                values.ForEach(v => v.Key.Override = v.Value);
                properties.ForEach(p => p.Key.OverrideNativeValue = p.Value);
                snapshot.Restore();
            });
        }

        private static UndoableCommand TakeoffValueModify(object context)
        {
            TakeoffValueModifyContext c = context as TakeoffValueModifyContext;
            TakeoffEntity entity = c != null ? c.Entity as TakeoffEntity : null;
            if (entity == null || c.Values == null)
            {
                return null;
            }
            // Each value's override and unit are saved at build time; value types the entity lacks
            // are skipped both here and in the change.
            List<KeyValuePair<DimensionValue, object[]>> old = new List<KeyValuePair<DimensionValue, object[]>>();
            foreach (OverridableValueInfo info in c.Values)
            {
                DimensionValue value = entity.Dimension(info.Type);
                if (value != null)
                {
                    old.Add(new KeyValuePair<DimensionValue, object[]>(value, new object[] { value.Override, value.UOM }));
                }
            }
            return Updating(new ITakeoffEntity[] { entity }, () =>
            {
                foreach (OverridableValueInfo info in c.Values)
                {
                    DimensionValue value = entity.Dimension(info.Type);
                    if (value != null)
                    {
                        // When IsOverride is false the override is cleared, whatever OverrideValue
                        // holds; OriginalValue is not used here.
                        value.Override = info.IsOverride ? info.OverrideValue : (double?)null;
                        if (info.UOM != UnitOfMeasurement.UOMUnknown)
                        {
                            value.UOM = info.UOM;
                        }
                    }
                }
            }, () => old.ForEach(v => { v.Key.Override = (double?)v.Value[0]; v.Key.UOM = (UnitOfMeasurement)v.Value[1]; }));
        }

        private static UndoableCommand DimensionUnitChanged(object context)
        {
            DimensionUnitChangedContext c = context as DimensionUnitChangedContext;
            TakeoffEntityProcessor processor = Processor;
            if (c == null || c.Entities == null || processor == null)
            {
                return null;
            }
            // The command only tells the processor that the entities were updated, and its undo
            // action is null.
            return new UndoableCommand(() => processor.Updated(c.Entities), null);
        }

        private static UndoableCommand WorkbookFilterChanged(object context)
        {
            WorkbookFilterChangedContext c = context as WorkbookFilterChangedContext;
            TakeoffProject project = mInstance.Project;
            if (c == null || project == null)
            {
                return null;
            }
            // The setting is an int: 0 means the active sheet only and 1 means all, which matches
            // filter == 0 in the event arguments.
            int old = 0;
            project.ProjectSettings.GetProjectSetting("WorkbookFilter", ref old);
            Action<int> set = filter =>
            {
                // Each run, change or undo, stores the setting, marks the project dirty, raises
                // the event and refreshes the sheets.
                project.ProjectSettings.AddProjectSetting("WorkbookFilter", filter, true);
                project.IsDirty = true;
                mInstance.Core.Events.RaiseWorkbookFilterChanged(new WorkbookFilterChangedEventArgs(filter == 0));
                // Which entities the sheets show depends on the filter.
                project.EntityProcessor.ShowAnew();
            };
            // Example: SheetOnly true stores 0, and undo stores the value read when the command
            // was built.
            return new UndoableCommand(() => set(c.SheetOnly ? 0 : 1), () => set(old));
        }

        private static UndoableCommand AddComponent(object context)
        {
            AddComponentContext c = context as AddComponentContext;
            TakeoffItem item = c != null ? c.Entity as TakeoffItem : null;
            TakeoffEntityProcessor processor = Processor;
            // A component cannot get components of its own.
            if (item == null || item is TakeoffComponent || processor == null)
            {
                return null;
            }
            // The component is created on the first run only; a redo reinserts that same instance
            // through InsertComponent.
            TakeoffComponent component = null;
            // Starts at the component count and is replaced on each undo by RemoveComponent's
            // return value, which InsertComponent then uses on redo.
            int index = item.ComponentList.Count;
            return new UndoableCommand(() =>
            {
                if (component == null)
                {
                    component = (TakeoffComponent)processor.AddComponent(item);
                }
                else
                {
                    processor.InsertComponent(component, index);
                }
            }, () => index = processor.RemoveComponent(component));
        }

        private static UndoableCommand ShowProperties(object context)
        {
            TakeoffEntityContext c = context as TakeoffEntityContext;
            // A context of another type falls back to the focused entity, while a
            // TakeoffEntityContext whose entity is null yields no command.
            ITakeoffEntity entity = c != null ? c.Entity : mInstance.Core.Selection.FocusedEntity;
            if (entity == null)
            {
                return null;
            }
            // Each run opens a new modeless window with a property grid on the entity, and there
            // is no undo action.
            return new UndoableCommand(() =>
            {
                Form form = new Form();
                form.Text = entity.Name;
                form.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                PropertyGrid grid = new PropertyGrid();
                grid.Dock = DockStyle.Fill;
                grid.SelectedObject = entity;
                form.Controls.Add(grid);
                form.Show();
            }, null);
        }
    }
}
