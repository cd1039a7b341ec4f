using System;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.UI.Forms;

namespace Autodesk.Takeoff.UI
{
    /// <summary>
    /// The start of the program.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Creates the core instance and the main window, points the instance back at the window
        /// and runs the window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            TakeoffInstance instance = new TakeoffInstance();
            TakeoffForm form = new TakeoffForm(instance);
            instance.TakeoffForm = form;
            System.Windows.Forms.Application.Run(form);
        }
    }
}
