// Stand-in for the drawing viewer's engine (Autodesk.Takeoff.Interop): the viewer control, its tools, its
// print mediator, written from their callers. It renders no drawing.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Interop
{
    /// <summary>The tools of the viewer.</summary>
    public enum ViewerTool
    {
        /// <summary>Moves the view.</summary>
        Pan,
        /// <summary>Selects objects.</summary>
        Select
    }

    /// <summary>Turns viewer tools into the identifiers of their commands.</summary>
    public static class ToolCommandConverter
    {
        /// <summary>The identifier of the tool's command: its name in capitals.</summary>
        public static string EnumToCommandString(ViewerTool tool)
        {
            return tool.ToString().ToUpperInvariant();
        }
    }

    /// <summary>Data of OnBeginPrint: the sheets to be printed.</summary>
    public class TakeoffPrintBeginPrintEventArgs : EventArgs
    {
        /// <summary>Creates the data.</summary>
        public TakeoffPrintBeginPrintEventArgs(IList<string> sectionsDescr)
        {
            SectionsDescr = sectionsDescr;
        }

        /// <summary>The addresses of the sheets to be printed.</summary>
        public IList<string> SectionsDescr { get; private set; }
    }

    /// <summary>Tells the parts that printing starts.</summary>
    public class TakeoffPrintMediator
    {
        /// <summary>Raised before sheets are printed.</summary>
        public event EventHandler<EventArgs> OnBeginPrint;

        /// <summary>Raises OnBeginPrint for the sheets.</summary>
        public void BeginPrint(IList<string> sectionsDescr)
        {
            if (OnBeginPrint != null)
            {
                OnBeginPrint(this, new TakeoffPrintBeginPrintEventArgs(sectionsDescr));
            }
        }
    }

    /// <summary>The viewer control: the viewer stand-in, with the current tool and the print mediator.</summary>
    public class CompositeViewer : Autodesk.Takeoff.Viewer.TakeoffViewer
    {
        /// <summary>Creates the viewer.</summary>
        public CompositeViewer()
        {
            CurrentViewerTool = ViewerTool.Pan;
            TakeoffPrintMediator = new TakeoffPrintMediator();
        }

        /// <summary>The tool in use.</summary>
        public ViewerTool CurrentViewerTool { get; set; }
        /// <summary>Tells the parts that printing starts.</summary>
        public TakeoffPrintMediator TakeoffPrintMediator { get; private set; }
    }

    /// <summary>The viewer's panel of the properties of the active sheet's objects; the stand-in lists none.</summary>
    public class SectionPropertiesControl : ListView
    {
        /// <summary>Creates the panel.</summary>
        public SectionPropertiesControl()
        {
            View = View.Details;
            Columns.Add("Property");
            Columns.Add("Value");
        }

        /// <summary>Whether the panel shows its context part.</summary>
        public bool ShowContextPanel { get; set; }
        /// <summary>The viewer whose sheet the properties are read from.</summary>
        public CompositeViewer CompositeViewer { get; set; }

        /// <summary>Lists the properties: the viewer's sheet title, when there is a viewer.</summary>
        public void DisplayProperties()
        {
            Items.Clear();
            if (CompositeViewer != null)
            {
                Items.Add(new ListViewItem(new string[] { "Sheet", CompositeViewer.SheetTitle }));
            }
        }
    }
}
