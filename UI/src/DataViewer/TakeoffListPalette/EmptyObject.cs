namespace Autodesk.Takeoff.UI.DataViewer.TakeoffListPalette
{
    /// <summary>
    /// The entry of the object type combo box that asks for no type: it is no ATakeoffObjectType, so no type
    /// filter is made from it.
    /// </summary>
    public class EmptyObject
    {
        private static readonly EmptyObject mInstance = new EmptyObject();

        private EmptyObject()
        {
        }

        /// <summary>The entry.</summary>
        public static EmptyObject Instance
        {
            get { return mInstance; }
        }

        /// <summary>Shown blank.</summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
