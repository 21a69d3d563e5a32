/*
 * Extension methods for Teigha point collections. They copy, convert and measure the points: they
 * reset elevations, interpolate a height by inverse distance, drop near-duplicate points and build
 * 2D or 3D polylines. Other methods return extents, centroid, area, mean and min/max elevations,
 * the nearest point, a cut width and plain lists or strings. Every method reads its input and
 * builds a new result, so the passed collection is never changed. The nested Point3dComparer
 * supplies the tolerance-based equality that RemoveDuplicatesNew hands to a HashSet.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;
using Singletons;

namespace CYLAVIO.Extensions
{
    public static class Point3dCollectionExtension
    {
        /// <summary>
        /// sets elevation of the points in pointcoll
        /// </summary>
        /// <param name="pnts">Point3dCollection</param>
        /// <param name="val">elevation value</param>
        public static Point3dCollection setZOfAllPoints(this Point3dCollection pnts, double val)
        {
            // A new collection is filled, so the caller's points keep their original Z; only X and
            // Y are carried over.
            Point3dCollection p3dc = new Point3dCollection();
            foreach (Point3d p in pnts)
            {
                Point3d _p = p;
                int k = p3dc.Add(new Point3d(_p.X, _p.Y, val));
            }
            return p3dc;
        }
        /// <summary>
        /// Interpolate Z elevation at specific point os a 2d surface made up of Point3d
        /// </summary>
        public static double InterpolateZ(this List<Point3d> points, Point3d location, double power = 2)
        {
            double total = 0;
            double value = 0;
            foreach (Point3d p in points)
            {
                double dx = p.X - location.X;
                double dy = p.Y - location.Y;
                double distanceSquared = dx * dx + dy * dy;

                if (distanceSquared == 0)
                    return p.Z;

                // Raising the squared distance to power/2 gives distance^power without a square
                // root. With power 2, a point at distance 1 with Z 10 and one at distance 2 with Z
                // 20 get weights 1 and 0.25, so the result is (10 + 5) / 1.25 = 12.
                double weight = 1.0 / Math.Pow(distanceSquared, power / 2);
                total += weight;
                value += weight * p.Z;
            }
            // Only an empty list leaves total at zero, and then 0 is returned instead of dividing.
            return total > 0 ? value / total : 0;
        }

        /// <summary>
        /// removes similar points having same coordinates.
        /// </summary>
        /// <param name="pts">Point3dCollection</param>
        /// <param name="tol">Tolerance</param>
        public static Point3dCollection RemoveDuplicatesNew(this Point3dCollection pts, Tolerance tol)
        {
            
            Point3dCollection res = new Point3dCollection();
            Point3d[] arr = new Point3d[pts.Count];
            pts.CopyTo(arr, 0);
            // The HashSet keeps the first point of each group the comparer sees as equal. Its
            // enumeration order, not the input order, sets the order of the result.
            HashSet<Point3d> hs = new HashSet<Point3d>(arr, new Point3dComparer(tol));
            foreach (Point3d p in hs)
            {
                int k = res.Add(p);
            }
            return res;
        }
        /// <summary>
        /// converts Point3dCollection to a polyline
        /// </summary>
        public static Polyline getPolyline(this Point3dCollection pnts)
        {
            Polyline pl = new Polyline();
            foreach (Point3d p in pnts)
            {
                // Each vertex is appended at the current end with zero bulge and widths, so Z is
                // dropped and the segments are straight.
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(p.X, p.Y), 0, 0, 0);
            }

            return pl;
        }

        /// <summary>
        /// finds nearest point from a given point in the Point3dcollection 
        /// </summary>
        public static Point3d getNearestPoint(this Point3dCollection pnts, Point3d p)
        {
            Point3d res = new Point3d();
            // Needs at least one point, since index 0 is read first. Because the test is strict
            // less-than, a tie keeps the earlier point.
            var min = p.DistanceTo(pnts[0]);
            res = pnts[0];
            for (int i = 1; i < pnts.Count; i += 1)
            {
                var dis = p.DistanceTo(pnts[i]);
                if (dis < min)
                {
                    min = dis;
                    res = pnts[i];
                }
            }
            return res;
        }

        /// <summary>
        /// converts Point3dCollection to a polyline
        /// </summary>
        public static Polyline getPolyline(this Point3dCollection pnts, bool closed)
        {
            Polyline pl = new Polyline();
            foreach (Point3d p in pnts)
            {
                pl.AddVertexAt(pl.NumberOfVertices, new Point2d(p.X, p.Y), 0, 0, 0);
            }
            // Same as the one-argument overload, except the closed flag is set from the caller.
            pl.Closed = closed;
            return pl;
        }


        /// <summary>
        /// converts Point3dCollection to a Polyline3d
        /// </summary>
        public static Polyline3d get3dPolyline(this Point3dCollection pnts)
        {
            // The third argument closes the 3D polyline, and the Z of each point is kept.
            return new Polyline3d(Poly3dType.SimplePoly, pnts, true);
        }


        /// <summary>
        /// returns the extents of Point3dCollection
        /// </summary>
        public static Extents3d getExtents(this Point3dCollection pnts)
        {
            Extents3d ext = new Extents3d();
            foreach (Point3d p in pnts)
            {
                ext.AddPoint(p);
            }
            return ext;
        }
        /// <summary>
        /// gets elevation and offsets from a polyline which should be the same as the offset points of the sections
        /// </summary>
        public static List<offElv> toOffsetElevationPairs(this Point2dCollection col)
        {
            List<offElv> offs = new List<offElv>();
            foreach (Point2d p in col)
            {
                // X is passed to offElv first and Y second, so the X axis is read as offset and
                // the Y axis as elevation.
                offs.Add(new offElv(p.X, p.Y));
            }
            return offs;
        }
        /// <summary>
        /// finds the bounding rectangle of a set of points
        /// </summary>
        public static Extents3d getExtents(this Point2dCollection pnts)
        {
            Extents3d ext = new Extents3d();
            foreach (Point2d _p in pnts)
            {
                // 2D points are lifted to Z 0, so the extents are flat.
                Point3d p = new Point3d(_p.X, _p.Y, 0);
                ext.AddPoint(p);
            }
            return ext;
        }
        /// <summary>
        /// finds the centroid of a polygon
        /// </summary>
        public static Point3d getCentroid(this Point3dCollection pnts)
        {
            Point3d res = new Point3d();
            // The polyline is only a temporary helper for GetCentroid; the using block disposes
            // it, and only the XY footprint is used.
            using (Polyline pl = new Polyline())
            {
                foreach (Point3d p in pnts)
                {
                    pl.AddVertexAt(pl.NumberOfVertices, new Point2d(p.X, p.Y), 0, 0, 0);
                }
                res = pl.GetCentroid();
            }

            return res;
        }

        
        /// <summary>
        /// gets the mean elevation of a 3D polyline
        /// </summary>
        public static double getMeanElevationFromPoint3dCollection(this Point3dCollection pl3)
        {
            var elevation = 0.0;
            var elevationsList = new List<double>();
            foreach (Point3d p in pl3)
            {
                elevationsList.Add(p.Z);
            }
            // An empty collection gives 0 / 0, which in double arithmetic yields NaN rather than
            // an exception.
            elevation = elevationsList.Sum() / elevationsList.Count;
            return elevation;
        }

        public static double getMeanElevationFromPoint3dCollection(this Point3dCollection pl3,double d,bool above)
        {
            var elevation = 0.0;
            var elevationsList = new List<double>();
            try
            {
                // Above averages how far points at or over d rise above it; otherwise it averages
                // how far points at or under d sit below it. For d = 100 and Z values 103, 98 and
                // 105, above gives (3 + 5) / 2 = 4.
                if(above == true)
                {
                    foreach (Point3d p in pl3)
                    {
                        if (p.Z >= d )
                        {
                            elevationsList.Add(p.Z- d);
                        }
                    }
                    // Average throws when no point qualifies. The empty catch turns that into a
                    // result of 0.
                    elevation = elevationsList.Average();
                }
                else
                {
                    foreach (Point3d p in pl3)
                    {
                        if (p.Z <= d)
                        {
                            elevationsList.Add(d-p.Z);
                        }
                    }
                    elevation = elevationsList.Average();
                }
               
            }
            catch (Exception)
            {
            }
           
            return elevation;
        }
        /// <summary>
        /// Behaves like the overload called with above set to false: it averages the depths below
        /// d, and returns 0 when nothing qualifies.
        /// </summary>
        public static double getMeanElevationFromPoint3dCollection(this Point3dCollection pl3,double d)
        {
            var elevation = 0.0;
            var elevationsList = new List<double>();
            try
            {
                foreach (Point3d p in pl3)
                {
                    if (p.Z <= d )
                    {
                        elevationsList.Add(d- p.Z);
                    }
                }
                elevation = elevationsList.Average();
            }
            catch (Exception)
            {
            }
            return elevation;
        }
        /// <summary>
        /// gets the area from a Point3dCollection
        /// </summary>
        public static double getAreaFromPoint3dCollection(this Point3dCollection pl3)
        {
            var area = 0.0;
            // The area comes from the XY footprint, so elevations do not affect it.
            using (Polyline pl2d = new Polyline())
            {
                foreach (Point3d p in pl3)
                {
                    pl2d.AddVertexAt(pl2d.NumberOfVertices, new Point2d(p.X, p.Y), 0, 0, 0);
                }
                area = pl2d.Area;
            }
            return area;
        }

        /// <summary>
        /// gets the min and max elevation
        /// </summary>
        public static (double,double) getMinMaxZ(this Point3dCollection pl3)
        {
            Database Db = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            var elevationsList = new List<double>();
            foreach (Point3d p in pl3)
            {
                elevationsList.Add(p.Z);
            }
            // Min and Max throw on an empty collection.
            return (elevationsList.Min(), elevationsList.Max());
        }



        /// <summary>
        /// gets effectively cut width from polyline
        /// cut width is the distance along the horizontal line to the pipe/shape
        /// </summary>
        public static double getEffectiveCutLineLength(this Point3dCollection p)
        {
            double width = 0;
            List<DistancedPoint> lst = new List<DistancedPoint>();
            Point2d pnt = new Point2d();
            // The first point is the reference for the DistancedPoint built from every point,
            // including the first itself.
            double d1 = p[0].X;
            double d2 = p[0].Y;
            pnt = new Point2d(d1, d2);
            foreach (Point3d pnt1 in p)
            {
                DistancedPoint lw = new DistancedPoint(new Point2d(pnt1.X, pnt1.Y), pnt);
                lst.Add(lw);
            }
            // After sorting by Length, descending, neighbours are paired as (0,1), (2,3) and so
            // on, and the distance between each pair is added to the width. With five points the
            // fifth, smallest entry is left unpaired.
            lst = lst.OrderByDescending(qs => qs.Length).ToList();
            for (int i = 0; i < lst.Count / 2; i += 1)
            {
                width += lst[i * 2].Point.GetDistanceTo(lst[(i * 2) + 1].Point);
            }
            return width;
        }

        /// <summary>
        /// Compares points through IsEqualTo with a shared Tolerance, so a HashSet treats points
        /// within that tolerance as one.
        /// </summary>
        public class Point3dComparer : IEqualityComparer<Point3d>
        {
            /// <summary>
            /// Only code in the same assembly can replace the tolerance after construction.
            /// </summary>
            public Tolerance Tolerance { get; internal set; }

            public Point3dComparer(Tolerance tolerance)
            {
                Tolerance = tolerance;
            }

            public bool Equals(Point3d x, Point3d y)
            {
                return x.IsEqualTo(y, Tolerance);
            }

            /// <summary>
            /// Rounds the coordinates to whole units before combining them. A HashSet only calls
            /// Equals on points whose hashes match.
            /// </summary>
            public int GetHashCode(Point3d obj)
            {
                unchecked
                {
                    int hash = 17;
                    int tol = 1; // modify for different decimal positions
                    int x = (int)Math.Round(obj.X * tol);
                    int y = (int)Math.Round(obj.Y * tol);
                    int z = (int)Math.Round(obj.Z * tol);
                    hash = hash * x;
                    hash = hash * y;
                    hash = hash * x;
                    return hash;
                }

            }
        }

        public static string getFormatteString(this Point2dCollection pnts)
        {
            var text = "";

            for (int i = 0; i < pnts.Count; i += 1)
            {
                var p = pnts[i];
                // Each point becomes "XxY;", so (1.5, 2) gives "1.5x2;". The string keeps a
                // trailing semicolon and is empty for no points. Numbers use the current culture's
                // decimal separator.
                text = text + $"{p.X}x{p.Y}" + ";";
            }
            return text;
        }
        /// <summary>
        /// coverts Point3dCollection to a Point3d List
        /// </summary>
        public static List<Point3d> toPoint3DList(this Point3dCollection pnts)
        {
            // A plain List copy, useful for LINQ or for InterpolateZ, which takes a List of
            // Point3d.
            List<Point3d> plist = new List<Point3d>();
            foreach (Point3d p in pnts)
            {
                plist.Add(p);
            }


            return plist;
        }


        /// <summary>
        /// coverts Point3dCollection to a Point2d List
        /// </summary>
        public static List<Point2d> toPoint2DList(this Point3dCollection pnts)
        {
            List<Point2d> plist = new List<Point2d>();
            foreach (Point3d p in pnts)
            {
                // Z is dropped and only the plan coordinates are kept.
                plist.Add(new Point2d(p.X, p.Y));
            }


            return plist;
        }

    }
}
