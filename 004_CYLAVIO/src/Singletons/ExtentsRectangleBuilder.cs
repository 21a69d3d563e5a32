using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class ExtentsRectangleBuilder
    {
        internal static Polyline CreateBoundary(Extents3d extents) => extents.getRectangle();
    }
}
