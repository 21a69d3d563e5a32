using System.Drawing;

namespace Singletons
{
    internal static class RectangleInitializer
    {
        internal static void Initialize(ref Rectangle rectangle, int x, int y, int width, int height) => rectangle = new Rectangle(x, y, width, height);
    }
}
