using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SharedHolder0452
    {
        internal static Point3d GetPolylineFirstPoint(XSECLINE line) => line.sp;
    }
}
