/*
 * Defines one item class and one object class for each measuring kind (undefined, linear, area,
 * volume, count), plus a factory that picks among them. The classes add no state: each passes its
 * constructor arguments straight to TakeoffItem or TakeoffObject and overrides only Kind and
 * NameOfType, and the undefined pair also overrides Type. TakeoffEntityProcessor.CreateItem takes
 * the next number and the current colour and calls NewItem. CreateObject calls NewObject, which
 * chooses the object class from its item's Kind. In both cases the processor then attaches the new
 * entity to the tree and raises the creation event, so an object's class follows the item it was
 * first measured under.
 */
using System.Drawing;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.Entities
{
    /// <summary>An item whose type is not defined yet.</summary>
    public class UndefinedTakeoffItem : TakeoffItem, IUndefinedTakeoffItem
    {
        /// <summary>
        /// CreateItem passes the names of the first and second quantities as the formulas; an
        /// undefined item falls to the Length case there, so it gets Length then Area.
        /// </summary>
        internal UndefinedTakeoffItem(TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula, Color color)
            : base(processor, id, name, q1Formula, q2Formula, color)
        {
        }

        /// <summary>Undefined.</summary>
        public override TakeoffEntityType Type
        {
            // Only the undefined classes override Type; the other kinds keep the base class's Type
            // and differ by Kind.
            get { return TakeoffEntityType.Undefined; }
        }

        /// <summary>
        /// NewObject switches on this value, so it decides the class of every object later created
        /// under this item.
        /// </summary>
        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.Undefined; }
        }

        /// <summary>"Undefined".</summary>
        public override string NameOfType
        {
            // NameOfType is a fixed text per class and does not depend on the item's name or
            // formulas.
            get { return "Undefined"; }
        }
    }

    /// <summary>An item measured by length.</summary>
    public class LinearTakeoffItem : TakeoffItem, ILinearTakeoffItem
    {
        /// <summary>
        /// NewItem reaches this class for LinearItem and also for any kind it does not list, so the
        /// processor's two-argument CreateItem lands here with formulas Length then Area.
        /// </summary>
        internal LinearTakeoffItem(TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula, Color color)
            : base(processor, id, name, q1Formula, q2Formula, color)
        {
        }

        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.LinearItem; }
        }

        /// <summary>"Linear".</summary>
        public override string NameOfType
        {
            get { return "Linear"; }
        }
    }

    /// <summary>An item measured by area.</summary>
    public class AreaTakeoffItem : TakeoffItem, IAreaTakeoffItem
    {
        /// <summary>
        /// CreateItem gives an area item Area as its first formula and Length as its second; this
        /// is the only kind where Length comes second.
        /// </summary>
        internal AreaTakeoffItem(TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula, Color color)
            : base(processor, id, name, q1Formula, q2Formula, color)
        {
        }

        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.AreaItem; }
        }

        /// <summary>"Area".</summary>
        public override string NameOfType
        {
            get { return "Area"; }
        }
    }

    /// <summary>An item measured by volume.</summary>
    public class VolumeTakeoffItem : TakeoffItem, IVolumeTakeoffItem
    {
        /// <summary>
        /// A volume item arrives with formulas Volume then Area.
        /// </summary>
        internal VolumeTakeoffItem(TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula, Color color)
            : base(processor, id, name, q1Formula, q2Formula, color)
        {
        }

        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.VolumeItem; }
        }

        /// <summary>"Volume".</summary>
        public override string NameOfType
        {
            get { return "Volume"; }
        }
    }

    /// <summary>An item measured by count.</summary>
    public class CountTakeoffItem : TakeoffItem, ICountTakeoffItem
    {
        /// <summary>
        /// A count item arrives with formulas Count then Area.
        /// </summary>
        internal CountTakeoffItem(TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula, Color color)
            : base(processor, id, name, q1Formula, q2Formula, color)
        {
        }

        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.CountItem; }
        }

        /// <summary>"Count".</summary>
        public override string NameOfType
        {
            get { return "Count"; }
        }
    }

    /// <summary>An object of an item whose type is not defined yet.</summary>
    public class UndefinedTakeoffObject : TakeoffObject, IUndefinedTakeoffObject
    {
        /// <summary>
        /// sectionHref names the sheet the object was measured on; CreateObject attaches the object
        /// under the same item it passes here.
        /// </summary>
        internal UndefinedTakeoffObject(TakeoffEntityProcessor processor, int id, string name, TakeoffItem item, string sectionHref)
            : base(processor, id, name, item, sectionHref)
        {
        }

        /// <summary>Undefined.</summary>
        public override TakeoffEntityType Type
        {
            get { return TakeoffEntityType.Undefined; }
        }

        /// <summary>
        /// Objects reuse the item values of the enum, so an object's Kind equals its item's Kind
        /// when NewObject makes it.
        /// </summary>
        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.Undefined; }
        }

        /// <summary>"Undefined".</summary>
        public override string NameOfType
        {
            get { return "Undefined"; }
        }
    }

    /// <summary>An object measured by length.</summary>
    public class LinearTakeoffObject : TakeoffObject, ILinearTakeoffObject
    {
        internal LinearTakeoffObject(TakeoffEntityProcessor processor, int id, string name, TakeoffItem item, string sectionHref)
            : base(processor, id, name, item, sectionHref)
        {
        }

        /// <summary>
        /// The Kind is fixed by the class at creation; Assign later changes the object's parent but
        /// never its class, so a moved object keeps the Kind of the item it came from.
        /// </summary>
        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.LinearItem; }
        }

        /// <summary>"Linear".</summary>
        public override string NameOfType
        {
            get { return "Linear"; }
        }
    }

    /// <summary>An object measured by area.</summary>
    public class AreaTakeoffObject : TakeoffObject, IAreaTakeoffObject
    {
        internal AreaTakeoffObject(TakeoffEntityProcessor processor, int id, string name, TakeoffItem item, string sectionHref)
            : base(processor, id, name, item, sectionHref)
        {
        }

        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.AreaItem; }
        }

        /// <summary>"Area".</summary>
        public override string NameOfType
        {
            get { return "Area"; }
        }
    }

    /// <summary>An object measured by volume.</summary>
    public class VolumeTakeoffObject : TakeoffObject, IVolumeTakeoffObject
    {
        internal VolumeTakeoffObject(TakeoffEntityProcessor processor, int id, string name, TakeoffItem item, string sectionHref)
            : base(processor, id, name, item, sectionHref)
        {
        }

        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.VolumeItem; }
        }

        /// <summary>"Volume".</summary>
        public override string NameOfType
        {
            get { return "Volume"; }
        }
    }

    /// <summary>An object measured by count.</summary>
    public class CountTakeoffObject : TakeoffObject, ICountTakeoffObject
    {
        internal CountTakeoffObject(TakeoffEntityProcessor processor, int id, string name, TakeoffItem item, string sectionHref)
            : base(processor, id, name, item, sectionHref)
        {
        }

        internal override TakeoffEntityType Kind
        {
            get { return TakeoffEntityType.CountItem; }
        }

        /// <summary>"Count".</summary>
        public override string NameOfType
        {
            get { return "Count"; }
        }
    }

    /// <summary>Makes the items and objects of each kind.</summary>
    internal static class TakeoffKinds
    {
        /// <summary>A new item of the kind (Undefined, LinearItem, AreaItem, VolumeItem or CountItem; linear for any other).</summary>
        internal static TakeoffItem NewItem(TakeoffEntityType kind, TakeoffEntityProcessor processor, int id, string name, string q1Formula, string q2Formula, Color color)
        {
            // Example: CreateItem(parent, "Walls", AreaItem, false, false) arrives here with
            // formulas "Area" and "Length" and returns an AreaTakeoffItem; the id was already
            // taken from the processor's counter.
            switch (kind)
            {
                case TakeoffEntityType.Undefined:
                    return new UndefinedTakeoffItem(processor, id, name, q1Formula, q2Formula, color);
                case TakeoffEntityType.AreaItem:
                    return new AreaTakeoffItem(processor, id, name, q1Formula, q2Formula, color);
                case TakeoffEntityType.VolumeItem:
                    return new VolumeTakeoffItem(processor, id, name, q1Formula, q2Formula, color);
                case TakeoffEntityType.CountItem:
                    return new CountTakeoffItem(processor, id, name, q1Formula, q2Formula, color);
                // Any kind not listed above, including LinearItem itself, yields a linear item
                // rather than failing.
                default:
                    return new LinearTakeoffItem(processor, id, name, q1Formula, q2Formula, color);
            }
        }

        /// <summary>A new object of the item's kind.</summary>
        internal static TakeoffObject NewObject(TakeoffEntityProcessor processor, int id, string name, TakeoffItem item, string sectionHref)
        {
            // Reads the item's internal Kind, not its public Type, so the choice depends only on
            // which class NewItem made; a null item throws here, since CreateObject casts and
            // passes it unchecked.
            switch (item.Kind)
            {
                case TakeoffEntityType.Undefined:
                    return new UndefinedTakeoffObject(processor, id, name, item, sectionHref);
                case TakeoffEntityType.AreaItem:
                    return new AreaTakeoffObject(processor, id, name, item, sectionHref);
                case TakeoffEntityType.VolumeItem:
                    return new VolumeTakeoffObject(processor, id, name, item, sectionHref);
                case TakeoffEntityType.CountItem:
                    return new CountTakeoffObject(processor, id, name, item, sectionHref);
                // Example: an object measured under a CountTakeoffItem becomes a
                // CountTakeoffObject, while one under a LinearTakeoffItem, whose Kind is
                // LinearItem, reaches this default.
                default:
                    return new LinearTakeoffObject(processor, id, name, item, sectionHref);
            }
        }
    }
}
