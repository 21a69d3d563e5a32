using NetTopologySuite.Geometries;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BoundaryGridSampler
    {
        // The sample points of a square grid over the boundary's extents; with insideOnly, the
        // points outside the boundary are left out.
        internal static Point3dCollection CreateGrid(Polyline boundary, double cellSize, bool insideOnly)
        {
            Point3dCollection points = new Point3dCollection();
            if (cellSize <= 0) return points;
            Extents3d ext = boundary.GeometricExtents;
            var area = new Polygon(new LinearRing(CYLAVIO.Extensions.NTS_Extensions.ToNtsClosedRing(boundary)));
            for (double y = ext.MinPoint.Y; y <= ext.MaxPoint.Y; y += cellSize)
                for (double x = ext.MinPoint.X; x <= ext.MaxPoint.X; x += cellSize)
                    if (!insideOnly || area.Covers(new NetTopologySuite.Geometries.Point(x, y)))
                        points.Add(new Point3d(x, y, 0));
            return points;
        }
    }
}
