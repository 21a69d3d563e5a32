using System.Drawing;
using System.Drawing.Imaging;

namespace Singletons
{
    internal static class StaticHolder0806
    {
        internal static Bitmap CreateBitmap(int width, int height, PixelFormat format) => new Bitmap(width, height, format);
    }
}
