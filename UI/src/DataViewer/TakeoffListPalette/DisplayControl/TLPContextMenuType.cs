namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette.DisplayControl
{
    /// <summary>
    /// Context menu type
    /// </summary>
    public enum TLPContextMenuType
    {
        /// <summary>
        /// Empty area
        /// </summary>
        IsEmpty,
        /// <summary>
        /// Undefined object
        /// </summary>
        IsUndefined,
        /// <summary>
        /// Group object
        /// </summary>
        IsGroup,
        /// <summary>
        /// Common object
        /// </summary>
        IsObject,
        /// <summary>
        /// Catalog object
        /// </summary>
        IsInstance,
        /// <summary>
        /// Header object
        /// </summary>
        IsColumnHeader,
        /// <summary>
        /// Parent node object
        /// </summary>
        IsOutOfRegion,
        /// <summary>
        /// Multi selection's type
        /// </summary>
        IsMultiNodes
    }
}
