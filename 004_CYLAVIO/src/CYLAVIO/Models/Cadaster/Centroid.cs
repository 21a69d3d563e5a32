using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Models.Cadaster
{
    /// <summary>Area centroid of a closed polyline (straight segments), from the shoelace sums.</summary>
    public class Centroid
    {
        public static Centroid Create() => new Centroid();

        public Point3d GetCentroid(Polyline pl)
        {
            int n = pl.NumberOfVertices;
            double a = 0, cx = 0, cy = 0;
            for (int i = 0; i < n; i++)
            {
                Point2d p = pl.GetPoint2dAt(i);
                Point2d q = pl.GetPoint2dAt((i + 1) % n);
                double cross = p.X * q.Y - q.X * p.Y;
                a += cross;
                cx += (p.X + q.X) * cross;
                cy += (p.Y + q.Y) * cross;
            }
            if (a == 0)
                return n > 0 ? pl.GetPoint3dAt(0) : Point3d.Origin;
            return new Point3d(cx / (3 * a), cy / (3 * a), pl.Elevation);
        }

        public Point3d getPolyCentroid(Polyline pl) => GetCentroid(pl);
    }
}
