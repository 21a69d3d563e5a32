using System.Windows.Media.Imaging;

namespace Singletons
{
    internal static class BmpEncoderFactory
    {
        internal static BmpBitmapEncoder CreateEncoder() => new BmpBitmapEncoder();
    }
}
