using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Controls;
using Autodesk.Takeoff.UI.Properties;

namespace Autodesk.Takeoff.UI.Controls
{
}
