using DevExpress.XtraBars;
using System.Windows.Forms;
using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.Controls
{
    /// <summary>
    /// Derived class of BarShortcut 
    /// </summary>
    public class BarShortcutEx : BarShortcut
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="key">shortcut key</param>
        public BarShortcutEx(Keys key)
            : base(key)
        {
        }

        /// <summary>
        /// for delete key, return resource string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Delete gets a resource label in place of the default key text.
            if (Key == Keys.Delete)
            {
                return Resources.STR_MENUEDITDELETE;
            }
            return base.ToString();
        }
    }
}
