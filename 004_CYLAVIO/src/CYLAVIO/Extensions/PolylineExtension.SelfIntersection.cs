/*
 * Extension methods on Polyline that round a corner between two straight segments with an arc,
 * test for self-intersection in two ways, offset a polyline, and compute a centroid either through
 * a Region or from the vertices with the shoelace formula. FilletAt edits the polyline in place by
 * inserting a bulged vertex and moving the old corner. The intersection checks work on temporary
 * objects: a Region built from the polyline, or the pieces produced by exploding it. Centroid
 * builds on getCentroidGPT, placing its result at the polyline's elevation.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;


using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using LanlaZa.DatabaseServices;
using AcSys = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        #region FilletAt(this Polyline pline, int index, double radius)

        /// <summary>
        /// Rounds the corner at vertex index with an arc of the given radius that is tangent to
        /// both adjoining straight segments, leaving the polyline unchanged when either segment is
        /// an arc or the tangent points would not fit.
        /// </summary>
        public static void FilletAt(this Polyline pline, int index, double radius, out bool dobarachal, out bool wapsi)
        {
            Document doc = AcSys.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // On a closed polyline, corner 0 is entered by the closing segment; with 5 vertices,
            // firstIndex is 4.
            int firstIndex = index == 0 && pline.Closed ? pline.NumberOfVertices - 1 : index - 1;

            //스무스폴리 라인 문제 발생 위험 있음
            if (pline.GetSegmentType(firstIndex) != SegmentType.Line
                || pline.GetSegmentType(index) != SegmentType.Line)
            {
                dobarachal = false;
                wapsi = false;
                return;
            }
            LineSegment2d segPrev = pline.GetLineSegment2dAt(firstIndex);
            LineSegment2d segNext = pline.GetLineSegment2dAt(index);
                    
            // Both vectors start at the corner, so GetAngleTo returns the inner corner angle θ.
            Vector2d v = segPrev.StartPoint - segPrev.EndPoint;
            Vector2d w = segNext.EndPoint - segNext.StartPoint;
            // alpha = (π − θ)/2, so h = radius·tan(alpha) is the distance from the corner to each
            // tangent point; for a right angle, alpha = π/4 and h equals radius.
            double alpha = (Math.PI - v.GetAngleTo(w)) / 2.0;
            double h
                    = radius * Math.Tan(alpha);
            // h is 0 when the segments run straight on (θ = π), and a tangent point farther than a
            // segment's length would fall beyond its far vertex.
            if (h == 0 || h > segPrev.Length || h > segNext.Length)
            {
                ed.WriteMessage("라인 길이가 코너 라운딩 길이보다 짧습니다");
                dobarachal = false;
                wapsi = false;
                return;
                
            }
            
            // pt1 is h back from the corner on the incoming segment, pt2 is h forward on the
            // outgoing one.
            Point2d pt1 = segPrev.EndPoint + v.GetNormal() * h;
            Point2d pt2 = segNext.StartPoint + w.GetNormal() * h;
            
            // we need to find a new Bulge for our current segment      
            // (which is the angle portion of our arc) so....
            double newBulge = Math.Tan(alpha / 2.0);
            // we need to get the winding direction of our arc
            #region do you want to know the winding direction?    
            if (v.X * w.Y - v.Y * w.X < 0.0)
            { newBulge = -newBulge; }
            #endregion
            // first add the new vertex...
            #region Insert col-fillet
            pline.AddVertexAt(
                        index,
                        pt1,
                        -newBulge, // notice our sign on our newBulge to ensure proper winding
                        0,
                        0);
            // The insert shifts the old corner to index + 1; moving it to pt2 makes it the arc's
            // end, while the arc's bulge sits on the new vertex at index.
            pline.SetPointAt(
                        index + 1,
                        pt2);
            dobarachal = false;
            wapsi = false;
            #endregion
        }
        #endregion

        /// <summary>
        /// self intersecting point
        /// </summary>
        public static bool isSelfintersectingReg(this Polyline pl)
        {
            // Region.CreateFromCurves throws for loops it cannot turn into a region; only a
            // Teigha.Runtime.Exception is read as self-intersection, and the created region is
            // disposed.
            bool isSelf = false;
            try
            {
               var col = new DBObjectCollection();
               int added =  col.Add(pl);
               var rls = Region.CreateFromCurves(col);
                using (var rg = (Region)rls[0])
                {
                }
            }
            catch (Teigha.Runtime.Exception)
            {
                isSelf = true;
            }

            return isSelf;
        }
        #region isSelfintersecting
        /// <summary>
        /// 자체교차 선 판정
        /// </summary>
        public static bool isSelfintersecting(this Polyline polyline)
        {
            // Explodes the polyline into line and arc pieces and intersects every pair; the break
            // stops only the point loop, so the outer loops keep running.
            DBObjectCollection objs = new DBObjectCollection();

            bool isSelfIntersect = false;

            polyline.Explode(objs);

            for (int i = 0; i < objs.Count; i++)
            {
                for (int j = i + 1; j < objs.Count; j++)
                {
                    Curve curve1 = objs[i] as Curve;
                    Curve curve2 = objs[j] as Curve;

                    Point3dCollection ptcol = new Point3dCollection();
                    curve1.IntersectWith(curve2, Intersect.OnBothOperands, ptcol, IntPtr.Zero, IntPtr.Zero);

                    // Distinct removes only exactly equal points.
                    ptcol = new Point3dCollection(ptcol.OfType<Point3d>().Distinct().ToArray());

                    foreach (Point3d pt in ptcol)
                    {
                        // A squared distance below 1E-10 (distance 1E-5) counts as an endpoint; a
                        // point that is an endpoint of both pieces is a shared vertex and is
                        // ignored.
                        if ((pt - curve1.StartPoint).LengthSqrd < 1E-10 ||
                            (pt - curve1.EndPoint).LengthSqrd < 1E-10)
                        {
                            if ((pt - curve2.StartPoint).LengthSqrd < 1E-10 ||
                                (pt - curve2.EndPoint).LengthSqrd < 1E-10)
                                continue;
                        }

                        // Pieces next to each other in explode order are never flagged.
                        if (j == i + 1)
                            continue;

                        isSelfIntersect = true;
                        break;
                    }
                }

                // Each exploded piece is disposed once its row of pairs is finished.
                objs[i].Dispose();
            }

            return isSelfIntersect;
        }

        /// <summary>
        /// Returns true only when first, second and third lie on one line through origin and both
        /// second and third sit on first's side (non-negative dot products).
        /// </summary>
        private static bool IsCollinearSameSide(Point3d origin, Point3d first, Point3d second, Point3d third)
        {
            Vector3d toFirst = first - origin;
            Vector3d toSecond = second - origin;
            Vector3d toThird = third - origin;

            Vector3d normal = toFirst.CrossProduct(toSecond);
            double normalLength = normal.LengthSqrd;

            if (normalLength < Tolerance.Global.EqualPoint)
            {
                normal = toFirst.CrossProduct(toThird);
                normalLength = normal.LengthSqrd;
                if (normalLength < Tolerance.Global.EqualPoint)
                {
                    double d1 = toFirst.DotProduct(toSecond);
                    double d2 = toFirst.DotProduct(toThird);

                    if (d1 >= 0.0 && d2 >= 0.0)
                        return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// offset Polyline
        /// </summary>
        public static Polyline getOffset(this Polyline pl, double d)
        {
            // Only the first curve GetOffsetCurves returns is given back, cast to Polyline.
            DBObjectCollection rsltObjs = pl.GetOffsetCurves(d);

            return rsltObjs[0] as Polyline;

        }

        #region getCentroidByReg

        public static Point3d getCentroidByReg(this Polyline pl) 
        {
            Point3d cent = default(Point3d);

            DBObjectCollection pcoll = new DBObjectCollection();
            int i = pcoll.Add(pl);
            DBObjectCollection regs = Region.CreateFromCurves(pcoll);
            Region rg = regs[0] as Region;

            // A null centroid becomes the origin through GetValueOrDefault.
            Point3d? cent2 = rg.GetCentroid(null);
            cent = cent2.GetValueOrDefault();
            return cent;
        }
        #endregion

        #region getCentroidGPT
        public static Point3d getCentroidGPT( this Polyline polyline) 
        {
            // Signed shoelace sums: for the unit square (0,0),(1,0),(1,1),(0,1) the terms are
            // 0,1,1,0, totalArea becomes 2 then 1, and cx and cy each sum to 3.
            double totalArea = 0;
            double cx = 0.0;
            double cy = 0.0;
            Point3d ResCent = new Point3d();

            // The loop covers every segment between consecutive vertices, including the closing
            // one; bulges are ignored, so arc segments count as straight chords.
            for (int i = 0; i < polyline.NumberOfVertices; i++)
            {
                Point2d ptFrst = polyline.GetPoint2dAt(i);
                Point2d ptNxt = polyline.GetPoint2dAt((i + 1) % polyline.NumberOfVertices);

                // Shoelace formula to calculate the area of the polygon
                double area = ptFrst.X * ptNxt.Y - ptNxt.X * ptFrst.Y;
                totalArea += area;

                cx += (ptFrst.X + ptNxt.X) * area; ;
                cy += (ptFrst.Y + ptNxt.Y) * area; ;
            }

            // Calculate centroid coordinates
            totalArea *= 0.5;
            // Dividing by 6·area gives 3/6 = 0.5 for the square; a zero-area outline divides by
            // zero, giving NaN or infinite coordinates.
            cx = cx / (6 * totalArea);
            cy = cy / (6 * totalArea);
            ResCent = new Point3d(cx,cy,0);

            return ResCent;
        }
        #endregion


        public static Point3d Centroid(this Polyline pl)
        {
            // The vertex centroid is computed twice, once per coordinate, and given the polyline's
            // elevation as Z.
            return new Point3d(pl.getCentroidGPT().X, pl.getCentroidGPT().Y, pl.Elevation);

        }


    }
}
