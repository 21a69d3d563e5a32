using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace SplitPolyline
{
    /// <summary>
    /// Places a point on a polyline for TracePolylineHelper, which cuts the polyline at such points.
    /// </summary>
    public static class PolylinePointExtensions
    {
        /// <summary>
        /// The point of the polyline nearest to p; where that is one of its vertices, the vertex
        /// itself, so its parameter is a whole number.
        /// </summary>
        public static Point3d getClosesPointOnPlOrVertex(this Polyline pl, Point3d p)
        {
            Point3d onPl = pl.GetClosestPointTo(p, false);
            for (int i = 0; i < pl.NumberOfVertices; i++)
            {
                if (pl.GetPoint3dAt(i).IsEqualTo(onPl)) return pl.GetPoint3dAt(i);
            }
            return onPl;
        }

        /// <summary>The parameter of a point lying on the polyline.</summary>
        public static double getPointParameter(this Polyline pl, Point3d p) => pl.GetParameterAtPoint(p);
    }
}
