using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// The running takeoff program: the root through which the parts and plugins reach its core.
    /// </summary>
    public interface ITakeoffInstance
    {
    }
}
