using System.Drawing;

namespace Singletons
{
    internal static class BitmapFileSaver
    {
        internal static void Save(Bitmap bitmap, string fileName) => bitmap.Save(fileName);
    }
}
