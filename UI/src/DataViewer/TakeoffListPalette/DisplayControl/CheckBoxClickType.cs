namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl
{
    /// <summary>
    /// CheckBox click type
    /// </summary>
    public enum CheckBoxClickType
    {
        /// <summary>
        /// Take nothing when check box changed
        /// </summary>
        None,
        /// <summary>
        /// Take visibility changed when check box changed
        /// </summary>
        Visible,
        /// <summary>
        /// Take lock when check box changed
        /// </summary>
        Lock
    }
}
