using System.IO;

namespace Singletons
{
    internal static class StreamBitmapLoader
    {
        internal static System.Drawing.Image CreateBitmap(MemoryStream stream) => new System.Drawing.Bitmap(stream);
    }
}
