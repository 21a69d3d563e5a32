using System.IO;

namespace Singletons
{
    internal static class SingletonHolder00818
    {
        internal static System.Drawing.Image CreateBitmap(MemoryStream stream) => new System.Drawing.Bitmap(stream);
    }
}
