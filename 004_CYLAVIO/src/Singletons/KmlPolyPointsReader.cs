using Teigha.Geometry;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPolyPointsReader
    {
        internal static Point3dCollection GetPoints(KMLPoly polygon) => polygon.points;
    }
}
