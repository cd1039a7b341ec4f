using System;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>The toolbar of the main window that follows the active tool.</summary>
    public interface IContextualToolbar
    {
        /// <summary>Whether the toolbar is shown.</summary>
        bool Visible { get; set; }
    }

    /// <summary>A palette of the main window: a captioned panel docked on a side, showing one control.</summary>
    public interface IControlPalette
    {
        /// <summary>The caption of the palette.</summary>
        string Title { get; set; }
        /// <summary>Whether the palette is shown.</summary>
        bool Visible { get; set; }
        /// <summary>The side the palette is docked to.</summary>
        DockStyle Dock { get; set; }
        /// <summary>The control the palette shows; it keeps it when the palette is removed.</summary>
        Control Content { get; set; }

        /// <summary>Raised when the palette is shown or hidden, also by the user.</summary>
        event EventHandler VisibleChanged;
    }

    /// <summary>The program as a product.</summary>
    public interface ITakeoffApplication
    {
        /// <summary>The name of the product.</summary>
        string ApplicationProductName { get; }
        /// <summary>The icon of the program's windows.</summary>
        System.Drawing.Icon ApplicationIcon { get; }
    }

    /// <summary>An event manager that raises its events by name.</summary>
    public interface IEventNotifier
    {
        /// <summary>Raises the event of the given name with the data.</summary>
        void Notify<T>(string eventName, T e) where T : EventArgs;
    }

    /// <summary>The central area of the main window, where the viewers are.</summary>
    public interface IWorkingArea
    {
        /// <summary>The control shown; the others put in the area are hidden.</summary>
        Control CurrentControl { get; set; }
    }
}
