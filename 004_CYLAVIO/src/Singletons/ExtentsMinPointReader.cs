using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ExtentsMinPointReader
    {
        internal static Point3d GetMinPoint(ref Extents3d extents) => extents.MinPoint;
        internal static Point3d Invoke(ref Extents3d extents) => extents.MinPoint;
    }
}
