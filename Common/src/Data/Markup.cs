using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Common.Data
{
    /// <summary>A mark drawn on a sheet for a takeoff object.</summary>
    public class Markup
    {
        /// <summary>Creates the markup of an object on a sheet.</summary>
        public Markup(string uri, ITakeoffEntity takeoffObject)
        {
            URI = uri;
            TakeoffObject = takeoffObject;
        }

        /// <summary>The address of the sheet the markup is on.</summary>
        public string URI { get; private set; }
        /// <summary>The object the markup stands for.</summary>
        public ITakeoffEntity TakeoffObject { get; private set; }
    }
}
