using System.IO;
using System.Windows.Media.Imaging;

namespace Singletons
{
    internal static class InstanceHolder0392
    {
        internal static void Save(BitmapEncoder encoder, Stream stream) => encoder.Save(stream);
    }
}
