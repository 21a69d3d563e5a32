using CYLAVIO;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ExtendedRectangleBuilder
    {
        internal static Polyline CreateRectangle(Extents3d extents, double width, double height) => GEOM.getExtendedRectangle(extents, width, height);
    }
}
