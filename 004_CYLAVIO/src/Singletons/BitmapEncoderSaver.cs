using System.IO;
using System.Windows.Media.Imaging;

namespace Singletons
{
    internal static class BitmapEncoderSaver
    {
        internal static void Save(BitmapEncoder encoder, Stream stream) => encoder.Save(stream);
    }
}
