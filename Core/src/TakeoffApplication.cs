using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core
{
    /// <summary>The program as a product: its name and the icon of its windows.</summary>
    public class TakeoffApplication : ITakeoffApplication
    {
        /// <summary>The name of the product.</summary>
        public string ApplicationProductName
        {
            get { return Application.ProductName; }
        }

        /// <summary>The icon of the program's windows.</summary>
        public Icon ApplicationIcon
        {
            get { return SystemIcons.Application; }
        }
    }
}
