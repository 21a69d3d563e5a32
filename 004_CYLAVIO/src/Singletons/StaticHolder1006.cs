using System.Windows.Media.Imaging;

namespace Singletons
{
    internal static class StaticHolder1006
    {
        internal static BitmapFrame CreateFrame(BitmapSource source) => BitmapFrame.Create(source);
    }
}
