namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>An item whose type is not defined yet (taken off from a model without one).</summary>
    public interface IUndefinedTakeoffItem : ITakeoffItem
    {
    }

    /// <summary>An object of an item whose type is not defined yet.</summary>
    public interface IUndefinedTakeoffObject : ITakeoffObject
    {
    }

    /// <summary>An item measured by length.</summary>
    public interface ILinearTakeoffItem : ITakeoffItem
    {
    }

    /// <summary>An object measured by length.</summary>
    public interface ILinearTakeoffObject : ITakeoffObject
    {
    }

    /// <summary>An item measured by area.</summary>
    public interface IAreaTakeoffItem : ITakeoffItem
    {
    }

    /// <summary>An object measured by area.</summary>
    public interface IAreaTakeoffObject : ITakeoffObject
    {
    }

    /// <summary>An item measured by volume.</summary>
    public interface IVolumeTakeoffItem : ITakeoffItem
    {
    }

    /// <summary>An object measured by volume.</summary>
    public interface IVolumeTakeoffObject : ITakeoffObject
    {
    }

    /// <summary>An item measured by count.</summary>
    public interface ICountTakeoffItem : ITakeoffItem
    {
    }

    /// <summary>An object measured by count.</summary>
    public interface ICountTakeoffObject : ITakeoffObject
    {
    }

    /// <summary>
    /// A custom filter of the takeoff list as the project keeps it. Filter holds the built-in views as bit flags
    /// (all 1, undefined 2, catalog 4, project 8, with assignments 16, defined 32).
    /// </summary>
    public struct CustomFilter
    {
        /// <summary>The built-in views, as bit flags.</summary>
        public int Filter;
        /// <summary>The words searched for in the names.</summary>
        public string Words;
        /// <summary>How the words are searched: 0 all words, 1 the exact phrase, 2 at least one word.</summary>
        public int SearchType;
        /// <summary>The time span of the last change: 0 any time, 1 24 hours, 2 36 hours, 3 48 hours, 4 the past week.</summary>
        public int DateModified;
        /// <summary>The drawing property a dimension is mapped to, in lower case.</summary>
        public string Mapping;
        /// <summary>The object type searched for.</summary>
        public int ObjectType;
        /// <summary>The place of the filter in the filter menu.</summary>
        public int CboBoxSelectedIndex;
    }

    /// <summary>The takeoff list palette, as the main window sees it.</summary>
    public interface ITakeoffListPalette
    {
        /// <summary>The control to put on the window.</summary>
        System.Windows.Forms.Control Control { get; }
        /// <summary>Whether the list shows the objects under their items.</summary>
        bool ShowObject { get; }
    }
}
