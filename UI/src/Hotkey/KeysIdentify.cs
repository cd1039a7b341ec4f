namespace Autodesk.Takeoff.UI.Hotkey
{
    /// <summary>
    /// Place to those keys that defined in INI file.
    /// </summary>
    internal class KeysIdentify
    {
        /// <summary>
        /// Select command.
        /// </summary>
        public const string Select = "Select";

        /// <summary>
        /// Pan command.
        /// </summary>
        public const string Pan = "Pan";

        /// <summary>
        /// Zoom command.
        /// </summary>
        public const string Zoom = "Zoom";

        /// <summary>
        /// 3DView command.
        /// </summary>
        public const string View3D = "3DView";
            
        /// <summary>
        /// SingleClickAutoTakeoff command.
        /// </summary>
        public const string SingleClickAutoTakeoff = "SingleClickAutoTakeoff";

        /// <summary>
        /// SearchTakeoff command.
        /// </summary>
        public const string SearchTakeoff = "SearchTakeoff";

        /// <summary>
        /// ModelTakeoff command.
        /// </summary>
        public const string ModelTakeoff = "ModelTakeoff";

        /// <summary>
        /// LinearTakeoff command.
        /// </summary>
        public const string LinearTakeoff = "LinearTakeoff";        
        
        /// <summary>
        /// AreaTakeoff command.
        /// </summary>
        public const string AreaTakeoff = "AreaTakeoff";

        /// <summary>
        /// CountTakeoff command.
        /// </summary>
        public const string CountTakeoff = "CountTakeoff";

        /// <summary>
        /// Backout command.
        /// </summary>
        public const string Backout = "Backout";

        /// <summary>
        /// Shape command.
        /// </summary>
        public const string Shape = "Shape";

        /// <summary>
        /// Text command.
        /// </summary>
        public const string Text = "Text";

        /// <summary>
        /// Callout command.
        /// </summary>
        public const string Callout = "Callout";

        /// <summary>
        /// Stamp command.
        /// </summary>
        public const string Stamp = "Stamp";
    }
}
