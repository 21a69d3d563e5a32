using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Polyline3dFlattener
    {
        /// <summary>The 3D polyline flattened to a polyline through its vertices' X and Y, closed as it is.</summary>
        internal static Polyline ToPolyline(Polyline3d polyline3d)
        {
            Polyline polyline = new Polyline();
            Point3dCollection points = polyline3d.Points();
            for (int i = 0; i < points.Count; i++)
                polyline.AddVertexAt(i, new Point2d(points[i].X, points[i].Y), 0, 0, 0);
            polyline.Closed = polyline3d.Closed;
            return polyline;
        }
    }
}
