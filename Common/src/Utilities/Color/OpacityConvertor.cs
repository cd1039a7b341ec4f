using System;

namespace Autodesk.Takeoff.Utilities.Color
{
    /// <summary>Converts between the alpha of a colour (0 to 255) and the opacity shown to the user (0 to 100 percent).</summary>
    public static class OpacityConvertor
    {
        /// <summary>The opacity in percent of the alpha.</summary>
        public static byte AlphaToOpacity(byte alpha)
        {
            return (byte)Math.Round(alpha * 100.0 / 255.0);
        }

        /// <summary>The alpha of the opacity in percent; opacities above 100 give 255.</summary>
        public static byte OpacityToAlpha(byte opacity)
        {
            return (byte)Math.Round(Math.Min(opacity, (byte)100) * 255.0 / 100.0);
        }
    }
}
