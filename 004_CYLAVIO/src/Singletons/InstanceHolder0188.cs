using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class InstanceHolder0188
    {
        internal static Polyline CreateBoundary(Extents3d extents) => extents.getRectangle();
    }
}
