using System.Windows.Media.Imaging;

namespace Singletons
{
    internal static class BitmapFrameFactory
    {
        internal static BitmapFrame CreateFrame(BitmapSource source) => BitmapFrame.Create(source);
    }
}
