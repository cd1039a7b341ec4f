using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces.Projects;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>The running takeoff program: the root through which the parts and plugins reach its core.</summary>
    public interface ITakeoffInstance
    {
        /// <summary>The open project; null when none is.</summary>
        ITakeoffProject ActiveProject { get; }
        /// <summary>The core: commands, tools, events and selection.</summary>
        ITakeoffCore TakeoffCore { get; }
        /// <summary>The settings of the user.</summary>
        ITakeoffSettings TakeoffSettings { get; }
        /// <summary>Whether the program's keyboard shortcuts are held back (while a cell is edited).</summary>
        bool BlockGlobalKeyboardEvents { get; set; }
        /// <summary>The main window.</summary>
        ITakeoffForm TakeoffForm { get; }
        /// <summary>The program as a product.</summary>
        ITakeoffApplication TakeoffApplication { get; }

        /// <summary>Raised when a key is pressed anywhere in the program; Handled keeps the key from the window.</summary>
        event EventHandler<KeyEventArgs> GlobalKeyDown;
        /// <summary>Raised when a key is released anywhere in the program.</summary>
        event EventHandler<KeyEventArgs> GlobalKeyUp;
    }

    /// <summary>The settings of the user, kept between sessions.</summary>
    public interface ITakeoffSettings
    {
        /// <summary>The formulas used last in the workbook, most recent first.</summary>
        StringCollection RecentlyUsedFormula { get; set; }
        /// <summary>The row size of the workbook: "Small", "Medium" or "Large".</summary>
        string WBDisplayOptionsFontSize { get; set; }
        /// <summary>The font of small rows.</summary>
        Font SmallFont { get; }
        /// <summary>The font of medium rows.</summary>
        Font MediumFont { get; }
        /// <summary>The font of large rows.</summary>
        Font LargeFont { get; }
        /// <summary>The font of the main window.</summary>
        Font DefaultFont { get; }
        /// <summary>The font of the menus and bars.</summary>
        Font MenuFont { get; }
        /// <summary>Whether the program runs for the first time: no window was closed yet.</summary>
        bool FirstLaunch { get; set; }
        /// <summary>The number of monitors at the last start; -1 when none was recorded.</summary>
        int LastMonitorCount { get; set; }
        /// <summary>The size of the primary screen at the last start; empty when none was recorded.</summary>
        Size LastDisplayResolution { get; set; }
        /// <summary>Whether the main window was maximized.</summary>
        bool MainFormMaximized { get; set; }
        /// <summary>The size of the main window when it is not maximized.</summary>
        Size MainFormSize { get; set; }
        /// <summary>The place of the main window when it is not maximized.</summary>
        Point MainFormLocation { get; set; }
        /// <summary>The projects opened last, most recent first.</summary>
        ArrayList RecentFileList { get; }

        /// <summary>Writes the settings to their file, to be read at the next start.</summary>
        void SaveLocalSettings();
        /// <summary>The row size of the takeoff list: "Small", "Medium" or "Large".</summary>
        string TLPDisplayOptionsFontSize { get; set; }
        /// <summary>Whether the takeoff list shows the quantities of the row under the pointer.</summary>
        bool ShowQuantityToolTips { get; }
        /// <summary>The view of the documents palette: a DocumentViewType name.</summary>
        string HContentBrowserViewName { get; set; }
        /// <summary>The field names of the columns shown in the documents palette, in order, comma-separated.</summary>
        string HCBVisibleColumns { get; set; }
        /// <summary>The field name of the column the documents palette is sorted by; empty for none.</summary>
        string HCBSortedColumnName { get; set; }
        /// <summary>Whether the documents palette is sorted in ascending order.</summary>
        bool HCBAssending { get; set; }
        /// <summary>The folder published to last.</summary>
        string PublishToDWFPath { get; set; }
    }
}
