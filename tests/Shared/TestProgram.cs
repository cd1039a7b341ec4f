using System.IO;
using System.Windows.Forms;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.UI.Forms;
using Xunit;

// The tests share the program's one core instance and drive its controls, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Autodesk.Takeoff.Tests
{
    /// <summary>
    /// The program as the tests start it: one core instance for the whole run, as the program has one (the
    /// workbook processor and the parts' interface providers are made once per process, on the first instance),
    /// started as Program.Main starts it: the main window (which makes the workbook processor) is created, the
    /// instance is given it and it is shown. The user's hotkeys file gives the zoom tools X instead of their
    /// default key.
    /// </summary>
    internal static class TestProgram
    {
        private static TakeoffInstance mInstance;
        private static TakeoffForm mForm;
        private static Form mPaletteWindow;

        /// <summary>The core instance of the run.</summary>
        public static TakeoffInstance Instance
        {
            get
            {
                if (mInstance == null)
                {
                    File.WriteAllText(Path.Combine(Application.LocalUserAppDataPath, "LocalHotkeys.ini"), "[Hotkeys]\nZoom=X\n");
                    mInstance = new TakeoffInstance();
                    mForm = new TakeoffForm(mInstance);
                    mInstance.TakeoffForm = mForm;
                    mForm.Show();
                }
                return mInstance;
            }
        }

        /// <summary>The main window of the run.</summary>
        public static TakeoffForm Form
        {
            get
            {
                return Instance == null ? null : mForm;
            }
        }

        /// <summary>A window of the run on which a palette's own tests show a palette of their own, at a size of their own.</summary>
        public static Form PaletteWindow
        {
            get
            {
                if (mPaletteWindow == null)
                {
                    mPaletteWindow = new Form();
                }
                return mPaletteWindow;
            }
        }
    }
}
