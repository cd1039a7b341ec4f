using System.Windows.Forms;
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
                    // As the main window does before it is given to the instance: the workbook follows the
                    // projects and the core's start from the first one on.
                    Autodesk.Takeoff.Workbook.Processor.WorkbookProcessor.CreateWorkbookProcessor(mInstance, null);
                }
                return mInstance;
            }
        }
    }
}
