/*
 * Decides at startup whether the debug menu is shown, using a Debug/menu entry in diagnostics.ini
 * beside the executable. Only the value 400 makes mDebug visible; the default "0", any other
 * number and any read or parse failure leave it hidden.
 */
using System;
using System.IO;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.NativeAPI;
using DevExpress.XtraBars;

namespace Autodesk.Takeoff.UI.Forms
{
    public sealed partial class TakeoffForm : ITakeoffForm
    {
        private void InitializeDebugMenu()
        {
            Boolean switchVisible = true;
            try
            {
                #region Read the debug menu switch informaiton INI file to decide is display or hide the debug menu.

                //Begin, check the configuration file to decide this menu if display.

                // Get the ini file path beside the executable.
                String applicationsFullPath = System.Windows.Forms.Application.ExecutablePath;
                String executionProgramPath = Path.GetDirectoryName(applicationsFullPath);

                String iniFileName = Path.Combine(executionProgramPath, "diagnostics.ini");
                // The 64-character string is the buffer the native profile read fills, with a size
                // matching the 64 passed below.
                String iniFileInfo = new String(' ', 64);

                NativeMethodsUtils.GetPrivateProfileString("Debug", "menu", "0", iniFileInfo, 64, iniFileName);

                // Only the text before the first null character is the value read; the rest is
                // unused buffer.
                String switchValueString = iniFileInfo.Split(new Char[] { '\0' })[0];

                if (null != switchValueString && Int32.Parse(switchValueString) == 400)
                {
                    switchVisible = false;
                }

                //End of opening the visible of debug switch.
                #endregion
            }//try
            catch (System.Exception)
            {
            }
            finally
            {
                // A true switchVisible means the menu is hidden. It is only set to false when the
                // value is 400.
                if (switchVisible)
                {
                    this.mDebug.Visibility = BarItemVisibility.Never;
                }
                else
                {
                    this.mDebug.Visibility = BarItemVisibility.Always;
                }
            }//finally
        }
    }
}
