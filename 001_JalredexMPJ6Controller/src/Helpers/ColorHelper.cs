using System.Windows.Media;

namespace Jalredex.MPJ6Controller.Helpers
{
    /// <summary>
    /// Converts colours to and from the 0xAARRGGBB values stored in the user preferences.
    /// </summary>
    public static class ColorHelper
    {
        public static Color UintToColor(uint color)
        {
            return Color.FromArgb((byte)(color >> 24), (byte)(color >> 16), (byte)(color >> 8), (byte)color);
        }

        public static uint ColorToUint(Color color)
        {
            return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | color.B;
        }
    }
}
