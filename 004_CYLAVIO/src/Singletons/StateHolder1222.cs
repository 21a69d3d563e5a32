using System.Drawing;

namespace Singletons
{
    internal static class StateHolder1222
    {
        internal static int GetWidth(Image image) => image.Width;
    }
}
