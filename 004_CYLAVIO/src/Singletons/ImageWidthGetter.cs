using System.Drawing;

namespace Singletons
{
    internal static class ImageWidthGetter
    {
        internal static int GetWidth(Image image) => image.Width;
    }
}
