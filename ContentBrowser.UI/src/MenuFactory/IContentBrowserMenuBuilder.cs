/*
 * Declares the contract for objects that produce a ContextMenuStrip through a single Build call,
 * plus an enum naming the kinds of context menu.
 */
using System.Windows.Forms;

namespace Autodesk.Takeoff.ContentBrowser.UI.MenuFactory
{
    public interface IContextMenuBuilder
    {
        #region Methods

        /// <summary>
        /// <para>Build a ContextMenuStrip.</para>
        /// </summary>
        /// <returns>An instance of ContextMenuStrip.</returns>
        ContextMenuStrip Build();

        #endregion Methods
    }

    public enum MenuType
    {
        Common,
        EmptyArea,
        Views,
        Columns,
        Compare
    }
}
