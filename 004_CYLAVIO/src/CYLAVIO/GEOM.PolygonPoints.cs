using System.Collections.Generic;
using Gem = Teigha.Geometry;
using Db = Teigha.DatabaseServices;

namespace CYLAVIO
{
    public partial class GEOM
    {
        /// <summary>The points with repeats left out, in their first order.</summary>
        public static Gem.Point3dCollection removeDuplicates(Gem.Point3dCollection pts)
        {
            var seen = new HashSet<Gem.Point3d>();
            var res = new Gem.Point3dCollection();
            foreach (Gem.Point3d p in pts)
                if (seen.Add(p))
                    res.Add(p);
            return res;
        }

        /// <summary>Whether the point lies inside the closed outline, in plan (ray casting).</summary>
        public static bool isPointInside(Gem.Point3d p, Db.Polyline pl)
        {
            bool inside = false;
            int n = pl.NumberOfVertices;
            for (int i = 0, j = n - 1; i < n; j = i++)
            {
                Gem.Point2d a = pl.GetPoint2dAt(i), b = pl.GetPoint2dAt(j);
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>Whether the two outlines cross.</summary>
        public static bool IntersectWithPolygon(Db.Polyline a, Db.Polyline b)
        {
            var pts = new Gem.Point3dCollection();
            a.IntersectWith(b, Db.Intersect.OnBothOperands, pts, System.IntPtr.Zero, System.IntPtr.Zero);
            return pts.Count > 0;
        }

        /// <summary>Removes from the polyline the vertex at that point, if it has one, and returns it.</summary>
        public static Db.Polyline RemoveVertexAt(Db.Polyline pl, Gem.Point3d p)
        {
            for (int i = 0; i < pl.NumberOfVertices; i++)
            {
                Gem.Point2d v = pl.GetPoint2dAt(i);
                if (v.X == p.X && v.Y == p.Y)
                {
                    pl.RemoveVertexAt(i);
                    break;
                }
            }
            return pl;
        }
    }
}
