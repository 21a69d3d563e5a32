using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ExtentsMaxPointReader
    {
        internal static Point3d GetCorner(ref Extents3d extents) => extents.MaxPoint;
        internal static Point3d GetMaxPoint(ref Extents3d extents) => extents.MaxPoint;
        internal static Point3d Invoke(ref Extents3d extents) => extents.MaxPoint;
    }
}
