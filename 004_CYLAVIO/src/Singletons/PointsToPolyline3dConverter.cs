using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointsToPolyline3dConverter
    {
        internal static Polyline3d CreatePolyline3d(Point3dCollection points) => points.get3dPolyline();
    }
}
