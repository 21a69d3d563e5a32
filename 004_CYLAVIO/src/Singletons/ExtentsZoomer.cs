using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ExtentsZoomer
    {
        internal static void Invoke(Extents3d extents, double factor) => extents.ZoomTo(factor);
        internal static void ZoomExtents(Extents3d extents, double factor) => extents.ZoomTo(factor);
        internal static void ZoomToExtents(Extents3d extents, double factor) => extents.ZoomTo(factor);
    }
}
