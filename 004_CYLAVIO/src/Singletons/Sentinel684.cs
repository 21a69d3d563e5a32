using System.Windows.Media.Imaging;

namespace Singletons
{
    internal static class Sentinel684
    {
        internal static BmpBitmapEncoder CreateEncoder() => new BmpBitmapEncoder();
    }
}
