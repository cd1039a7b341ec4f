namespace Autodesk.Takeoff.UI.Hotkey
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Utilities.NativeAPI;

    /// <summary>
    /// The HotkeyProvider Class.
    /// </summary>
    internal class HotkeyProvider
    {
        /// <summary>
        /// The location of the profile configuration INI file.
        /// </summary>
        private readonly string FileName = Application.LocalUserAppDataPath + @"\LocalHotkeys.ini";

        /// <summary>
        /// The key is needs to be read from the configuration file.
        /// </summary>
        private readonly string Section = @"Hotkeys";

        /// <summary>
        /// This method is used to load hotkeys.
        /// </summary>
        /// <returns>The dictionary of Key-Hotkey.</returns>
        public IDictionary<Keys, Hotkey> LoadHotkeys()
        {
            // Keys must be unique: two tools bound to the same key make Add throw, and the later
            // tool is left without a hotkey.
            IDictionary<Keys, Hotkey> dicKeyHotKey = new Dictionary<Keys, Hotkey>();
            this.CreateHotKey(KeysIdentify.Select, Properties.Resources.ACC_SELECT, new string[] { @"SELECTTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.Pan, Properties.Resources.ACC_PAN, new string[] { @"PANTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.Zoom, Properties.Resources.ACC_ZOOM, new string[] { @"ZOOMTOOL", @"ZOOMRECTTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.View3D, Properties.Resources.ACC_VIEW3D, new string[] { @"TURNTABLETOOL", @"ORBITTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.SingleClickAutoTakeoff, Properties.Resources.ACC_SINGLECLICKAUTOTAKEOFF, new string[] { @"SINGLECLICKAUTOTAKEOFFTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.SearchTakeoff, Properties.Resources.ACC_SEARCHTAKEOFF, new string[] { @"SEARCHTAKEOFFTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.ModelTakeoff, Properties.Resources.ACC_MODELTAKEOFF, new string[] { @"MODELTAKEOFFTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.LinearTakeoff, Properties.Resources.ACC_LINEARTAKEOFF, new string[] { @"LINEARTAKEOFFTOOL", @"POLYLINEINPUTTOOL", @"RECTANGLELINEARTAKEOFFTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.AreaTakeoff, Properties.Resources.ACC_AREATAKEOFF, new string[] { @"AREATAKEOFFTOOL", @"POLYLINEAREATAKEOFFTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.CountTakeoff, Properties.Resources.ACC_COUNTTAKEOFF, new string[] { @"COUNTTAKEOFFTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.Backout, Properties.Resources.ACC_BACKOUT, new string[] { @"BACKOUTTOOL", @"POLYLINEBACKOUTTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.Shape, Properties.Resources.ACC_SHAPE, new string[] { @"LINESHAPETOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.Text, Properties.Resources.ACC_TEXT, new string[] { @"TEXTTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.Callout, Properties.Resources.ACC_CALLOUT, new string[] { @"CALLOUTTOOL" }, ref dicKeyHotKey);
            this.CreateHotKey(KeysIdentify.Stamp, Properties.Resources.ACC_STAMP, new string[] { @"STAMPTOOL" }, ref dicKeyHotKey);
            return dicKeyHotKey;
        }

        /// <summary>
        /// Create an instance of Hotkey.
        /// </summary>
        /// <param name="toolName">The tool call name.</param>
        /// <param name="defaultKey">The default key.</param>
        /// <param name="releventTools">The relevant tools which effected.</param>
        /// <param name="dicKeyHotKey">The dictionary of Key-Hotkey.</param>
        private void CreateHotKey(string toolName, Keys defaultKey, string[] releventTools, ref IDictionary<Keys, Hotkey> dicKeyHotKey)
        {
            try
            {
                Keys key = this.GetElement(toolName);
                // A missing or empty entry gets the default written back to the file, so the user
                // can edit it later.
                if (key == Keys.None)
                {
                    this.WriteElement(toolName, defaultKey);
                    key = defaultKey;
                }

                Hotkey hotKey = new Hotkey(key, toolName, releventTools);
                dicKeyHotKey.Add(key, hotKey);
            }
            catch (ArgumentException)
            {
                // Ignore hotkeys that cannot be created.
                return;
            }
        }

        /// <summary>
        /// This method is used to get element value from ini file.
        /// </summary>
        /// <param name="toolName">The name of key.</param>
        /// <returns>The value of key.</returns>
        private Keys GetElement(string toolName)
        {
            // A 64-character buffer filled by the native call; values longer than that are cut
            // short.
            string defaultValue = new string(' ', 64);
            if (NativeMethodsUtils.GetPrivateProfileString(this.Section, toolName, string.Empty, defaultValue, 64, this.FileName) != 0)
            {
                // The result ends at the first null character; the rest of the buffer is
                // discarded.
                string keyValue = defaultValue.Split(new char[] { '\0' })[0];
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Matches names such as "Control, S" in a case-sensitive way, or plain
                    // numbers; text that is not a key name throws ArgumentException to the caller.
                    Keys result = (Keys)(Enum.Parse(typeof(Keys), keyValue));
                    return result;
                }
            }

            return Keys.None;
        }

        /// <summary>
        /// This method is used to write new element.
        /// </summary>
        /// <param name="toolName">The name of key.</param>
        /// <param name="keyValue">The value of key.</param>
        /// <returns>It is used to indicate whether write successfully.</returns>
        private bool WriteElement(string toolName, Keys keyValue)
        {
            // The key is written as its enum name, the same form that GetElement parses back.
            if (NativeMethodsUtils.WritePrivateProfileString(this.Section, toolName, keyValue.ToString(), this.FileName) != 0)
            {
                return true;
            }

            return false;
        }
    }
}
