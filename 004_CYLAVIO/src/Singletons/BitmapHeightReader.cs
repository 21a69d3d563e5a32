using System.Drawing;

namespace Singletons
{
    internal static class BitmapHeightReader
    {
        internal static int GetHeight(Bitmap bitmap) => bitmap.Height;
    }
}
