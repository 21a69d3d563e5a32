using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylineReferencePointGetter
    {
        internal static Point3d GetCentroid(Polyline polyline) => polyline.GetCentroid();
        internal static Point3d GetStartPoint(Polyline polyline) => polyline.StartPoint;
    }
}
