using Teigha.Geometry;

namespace Singletons
{
    internal static class CanvasToken
    {
        internal static bool IsEqualTo(Point2d a, Point2d b) => a.IsEqualTo(b);
    }
}
