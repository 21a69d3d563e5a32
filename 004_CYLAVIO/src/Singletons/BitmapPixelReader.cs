using System.Drawing;

namespace Singletons
{
    internal static class BitmapPixelReader
    {
        internal static Color GetPixel(Bitmap bitmap, int x, int y) => bitmap.GetPixel(x, y);
    }
}
