/*
 * Extension helpers for Teigha polylines work out bulges for part of an arc, reduce a polyline to
 * a point or a line, compare its ends, and unite several polylines through regions. Each method
 * works only from its arguments and shares no state with the others.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    using Teigha.DatabaseServices;

    public static partial class PolylineExtension
    {
        private static double ComputeArcSweep(Point2d p, Point2d p2, Point3d pBulge, double bulge)
        {
            CircularArc2d arc = new CircularArc2d(p, p2, bulge, bulge > 0 ? false : true);
            Point2d mp = arc.StartPoint.GetMidPointTo(arc.EndPoint);
            double ang1 = p.GetVectorTo(mp).Angle;
            double ang2 = new Point2d(pBulge.X, pBulge.Y).GetVectorTo(mp).Angle;

            // The raw angle difference is taken as the sweep. It is turned into its complement to
            // a full turn when the order of the two angles disagrees with the sign of the bulge.
            double rb = Math.Abs(ang2 - ang1);

            if ((bulge > 0 && ang2 < ang1) || (bulge < 0 && ang2 > ang1))
                rb = 2 * Math.PI - rb;


            return Math.Tan(rb / (2 * Math.PI)) * Math.Abs(bulge);
        }

        public static (double, double) getBulgeAtPoint(this Polyline pline, Point3d point)
        {
            (double, double) bulgeTuple = (0, 0);
            bool onCurve = true;
            // onCurve is negated, so the closest point is searched without extending the polyline
            // past its ends.
            point = pline.GetClosestPointTo(point, !onCurve);
            // The integer part of the parameter is the index of the segment holding the point, and
            // the fraction is how far along that segment the point lies.
            double index = pline.GetParameterAtPoint(point);
            var optimizedIndex = (int) index;

            // A point on a vertex splits no segment, so both parts are zero.
            if (index == optimizedIndex) return (0, 0);


            double bulgeAtSegmentStart = pline.GetBulgeAt(optimizedIndex);

            if (bulgeAtSegmentStart == 0)
            {
                bulgeTuple.Item1 = 0;
                bulgeTuple.Item2 = 0;
            }
            else
            {
                // A bulge is the tangent of a quarter of the arc's sweep, so atan gives that
                // quarter angle, which is then split in proportion to the fraction.
                double tempB = Math.Atan(bulgeAtSegmentStart);
                double specCBulge = tempB * (index - optimizedIndex);
                double remCBulge = tempB - specCBulge;

                // For a half-circle bulge of 1 and a point halfway along, the quarter angle π/4
                // halves to π/8, and both results are about 0.414.
                bulgeTuple.Item1 = Math.Tan(specCBulge);
                bulgeTuple.Item2 = Math.Tan(remCBulge);
            }

            return bulgeTuple;
        }


        public static Point3d GetCentroid(this Polyline pl)
        {
            Point3d centroid = new Point3d();
            double xSum = 0;
            double ySum = 0;

            // The result is the plain mean of the vertices, not the area centroid, and bulges are
            // ignored.
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                xSum += pl.GetPoint2dAt(i).X;
                ySum += pl.GetPoint2dAt(i).Y;
            }

            // With no vertices, both sums are zero and 0/0 makes each coordinate NaN.
            centroid = new Point3d(xSum / pl.NumberOfVertices, ySum / pl.NumberOfVertices, 0);
            return centroid;
        }

        public static Line toLine(this Polyline pl)
        {
            Line ln = new Line();
            // Only the first and last vertices are used, so middle vertices and bulges are
            // dropped.
            ln.StartPoint = pl.GetPoint3dAt(0);
            ln.EndPoint = pl.GetPoint3dAt(pl.NumberOfVertices - 1);
            return ln;
        }

        public static bool isFistLastNodesSame(this Polyline pl)
        {
            bool same = false;
            Point3d st = pl.StartPoint;
            Point3d en = pl.EndPoint;
            same = st.IsEqualTo(en, Tolerance.Global);
            return same;
        }


        public static List<Entity> mergePolygons(List<Polyline> pls)
        {
            DBObjectCollection coll = new DBObjectCollection();
            List<Entity> newPolys = new List<Entity>(); 
            foreach (Polyline pl in pls)
            {
                // All polylines go into one collection so that the regions are built from every
                // boundary together.
                int r = coll.Add(pl);
            }

            try
            {
                using (var regions = Region.CreateFromCurves(coll))
                {
                    // Every further region is united into the first one, which is the only entity
                    // returned.
                    var region = (Region)regions[0];
                    for (var i = 1; i < regions.Count; i++)
                    {
                        region.BooleanOperation(BooleanOperationType.BoolUnite, (Region)regions[i]);
                    }

                    newPolys.Add(region);
                }
            }
            catch (Teigha.Runtime.Exception)
            {
            }

            // A Teigha error while building or uniting the regions leaves this list empty.
            return newPolys;
        }
    }
}
