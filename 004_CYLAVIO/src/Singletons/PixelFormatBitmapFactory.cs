using System.Drawing;
using System.Drawing.Imaging;

namespace Singletons
{
    internal static class PixelFormatBitmapFactory
    {
        internal static Bitmap CreateBitmap(int width, int height, PixelFormat format) => new Bitmap(width, height, format);
    }
}
