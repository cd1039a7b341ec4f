using System;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core;
using Xunit;

// The tests share the program's one core instance and drive its controls, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Autodesk.Takeoff.Tests
{
    /// <summary>
    /// The program as the tests start it: one core instance for the whole run, as the program has one (the
    /// workbook processor and the parts' interface providers are made once per process, on the first instance).
    /// </summary>
    internal static class TestProgram
    {
        private static TakeoffInstance mInstance;

        /// <summary>The core instance of the run.</summary>
        public static TakeoffInstance Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new TakeoffInstance();
                    HostForm form = new HostForm();
                    Autodesk.Takeoff.Workbook.Processor.WorkbookProcessor.CreateWorkbookProcessor(mInstance, form);
                    mInstance.TakeoffForm = form;
                }
                return mInstance;
            }
        }
    }

    /// <summary>The instance's window until the main window starts: the palettes are shown on it.</summary>
    internal class HostForm : Form, ITakeoffForm
    {
        public IHotkeyManager HotkeyManager { get { return null; } }
        public Control DocumentsControl { get { return null; } }
        public ITakeoffListPalette TakeoffListPalette { get { return null; } }
        public IWorkbookProcessor WorkbookProcessor { get { return null; } }
        public IContextualToolbar ContextualToolbar { get { return null; } }
        public bool ToolPaletteVisible { get; set; }
        public bool IsActivated { get { return true; } }
        public Form Form { get { return this; } }
        public IHContentBrowser HContentBrowser { get { return null; } }

        public IControlPalette CreateControlPalette(Guid identifier)
        {
            return null;
        }

        public IControlPalette FindControlPalette(Guid identifier)
        {
            return null;
        }

        public void RestoreLayoutFromXml(bool defaultLayout)
        {
        }
    }
}
