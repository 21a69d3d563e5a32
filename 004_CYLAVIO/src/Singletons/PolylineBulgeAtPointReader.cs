using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PolylineBulgeAtPointReader
    {
        internal static (double, double) GetValuesAt(Polyline polyline, Point3d point) => polyline.getBulgeAtPoint(point);
    }
}
