using Bitmap = System.Drawing.Bitmap;
using System.Drawing.Imaging;

namespace Gpx
{
    /// <summary>
    /// Each value packs alpha, red, green and blue as 0xAARRGGBB, so 0xff8b0000 is opaque dark red.
    /// </summary>
    public enum GpxColor : uint
    {
        Black = 0xff000000U,
        DarkRed = 0xff8b0000,
        DarkGreen = 0xff008b00,
        /// <summary>
        /// This value has alpha 0xff, red and green 0x8b and blue 0x00, like the other opaque entries.
        /// </summary>
        DarkYellow = 0xff8b8b00,
        DarkBlue = 0xff00008b,
        DarkMagenta = 0xff8b008b,
        DarkCyan = 0xff008b8b,
        LightGray = 0xffd3d3d3,
        DarkGray = 0xffa9a9a9,
        Red = 0xffff0000,
        Green = 0xff00b000,
        Yellow = 0xffffff00,
        Blue = 0xff0000ff,
        Magenta = 0xffff00ff,
        Cyan = 0xff00ffff,
        White = 0xffffffff,
        /// <summary>
        /// Alpha is zero, so this colour draws nothing whatever its RGB bits are.
        /// </summary>
        Transparent = 0x00ffffff
    }
}
