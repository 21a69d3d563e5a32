using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;
using LanlaZa.ApplicationServices;
using CYLAVIO.Settings;

namespace CYLAVIO.Extensions
{
    public static class LineExtensions
    {
        /// <summary>
        /// Determine se duas linhas são collineares.
        /// </summary>
        /// <param name="l1">Primeira linha (metric coordinates)</param>
        /// <param name="l2">Segunda linha (metric coordinates)</param>
        /// <param name="AreParallel">Caso as entidades não se cruzem e são paralelas = true</param>
        /// <returns>Se as duas linhas são collineares</returns>
        public static Boolean IsCollinearTo(this Line l1, Line l2, out Boolean AreParallel)
        {
            Boolean isCollinear = false;

            Point3dCollection pts = new Point3dCollection();
            // Intersection within both segments is tried first. Extended lines are only used when
            // the segments themselves do not touch.
            l1.IntersectWith(l2, Intersect.OnBothOperands, pts, IntPtr.Zero, IntPtr.Zero);

            if (pts.Count == 0)
            {
                l1.IntersectWith(l2, Intersect.ExtendBoth, pts, IntPtr.Zero, IntPtr.Zero);

                //não interseta nem com as linhas estendidas, logo são paralelas, não collineares
                if (pts.Count == 0)
                {
                    AreParallel = true;
                    return isCollinear;
                }

                //estender as linhas até ao ponto de interseção
                l1.Extend(pts[0]);
                l2.Extend(pts[0]);
            }

            // The shared point is collinear with the two far endpoints only when the lines form
            // one straight line.
            if (pts.Count == 1)
            {
                Point3d pt = pts[0];
                Point3d ll1 = pt.getFarthestEndPoint(l1);
                Point3d ll2 = pt.getFarthestEndPoint(l2);
                Line l = new Line(ll1, ll2);

                if (pt.IsOnLine(l))
                {
                    isCollinear = true;
                }
            }
            AreParallel = false;
            return isCollinear;
        }

        /// <summary>
        /// Determina se duas linhas estão numa mesma reta
        /// </summary>
        /// <param name="line1">Primeira linha</param>
        /// <param name="line2">Segunda linha</param>
        /// <returns>Se estão na mesma reta</returns>
        public static bool AreLinesCollinear(this Line line1, Line line2)
        {
            double equationValue1, equationValue2;

            double yValue1 = line1.EndPoint.Y - line1.StartPoint.Y;
            double xValue1 = line1.EndPoint.X - line1.StartPoint.X;
            double yValue2 = line2.EndPoint.Y - line2.StartPoint.Y;
            double xValue2 = line2.EndPoint.X - line2.StartPoint.X;
            // Sine of the angle between the two directions; zero when the lines are parallel,
            // vertical lines included.
            equationValue1 = (yValue1 * xValue2 - xValue1 * yValue2) / (line1.Length * line2.Length);
            // Distance from the start of the second line to the first line; zero when both lie on
            // the same straight line.
            equationValue2 = ((line2.StartPoint.Y - line1.StartPoint.Y) * xValue1 - (line2.StartPoint.X - line1.StartPoint.X) * yValue1) / line1.Length;
            return Math.Abs(equationValue1) < 0.0000001 && Math.Abs(equationValue2) < 0.0000001;
        }

        public static string getXdataLegendLayer(this Line l)
        {
            string layerName = "";

            ResultBuffer resultBufferPl = l.GetXDataForApplication(XdataApps.xdata_CARTO_LEGEND);
            if (resultBufferPl != null)
            {
                TypedValue[] typedvalue = resultBufferPl.AsArray();
                // The second typed value of the application's xdata holds the legend layer name.
                // The result is empty when no xdata is attached.
                layerName = typedvalue[1].Value.ToString();
            }
            return layerName;
        }

        /// <summary>
        /// Creates a fillet curve between lines
        /// </summary>
        /// <remarks>
        /// based on https://forums.autodesk.com/t5/net/fillet-between-two-curves-using-net-api/td-p/4195600
        /// </remarks>
        /// <returns>Bulge of the fillet arc and its two tangent points</returns>
        public static (double, Point2d, Point2d) FilletSegment(this Line l1, Line l2, double radius)
        {
            //Região de intercessão
            Point3dCollection pts3D = new Point3dCollection();

            // This assumes the lines meet when extended. Parallel lines leave pts3D empty, and
            // indexing it then throws.
            l1.IntersectWith(l2, Intersect.ExtendBoth, pts3D, IntPtr.Zero, IntPtr.Zero);
            l1.Extend(pts3D[0]);
            l2.Extend(pts3D[0]);

            LineSegment2d line1 = new LineSegment2d(l1.StartPoint.toPoint2D(), l1.EndPoint.toPoint2D());
            LineSegment2d line2 = new LineSegment2d(l2.StartPoint.toPoint2D(), l2.EndPoint.toPoint2D());

            Vector2d dir1 = line1.StartPoint.GetVectorTo(line1.EndPoint);
            Vector2d dir2 = line2.EndPoint.GetVectorTo(line2.StartPoint);

            //Angle between line 1 and line 2
            double angle = (Math.PI - dir1.GetAngleTo(dir2)) / 2;
            //Build OffSet distance
            double distance = radius * Math.Tan(angle);

            //Check for errors
            if (distance == 0)
            {
                return (0, new Point2d(), new Point2d());
            }
            else
            {
                if (distance > line1.Length || distance > line2.Length)
                {
                    return (0, new Point2d(), new Point2d());
                }
                else
                {
                    //Move the points by the distance in the opposite direction
                    Point2d pGage = line1.EndPoint - dir1.GetNormal() * distance;
                    Point2d pBam = line2.StartPoint - dir2.GetNormal() * distance;

                    //build the bulge
                    double bulge = Math.Tan(angle / 2);

                    // A negative bulge makes the arc run clockwise when the turn goes to the
                    // right.
                    if (checkToRight(line1.StartPoint, line1.EndPoint, line2.EndPoint))
                    {
                        bulge = -bulge;
                    }

                    return (bulge, pGage, pBam);
                }
            }

        }

        /// <summary>
        /// Check if the point is at the right of the line
        /// </summary>
        private static bool checkToRight(Point2d pt1, Point2d pt2, Point2d testPt)
        {
            // Z component of the cross product of (pt2 - pt1) and (testPt - pt1). A negative value
            // means the point lies clockwise of the line, that is, to its right.
            return ((pt2.X - pt1.X) * (testPt.Y - pt1.Y) - (pt2.Y - pt1.Y) * (testPt.X - pt1.X)) < 0;
        }

        /// <summary>
        /// Extend Line
        /// </summary>
        public static Line extendLine(this Line line, double distance)
        {
            Line newline = new Line();

            Vector3d v = (line.EndPoint - line.StartPoint).GetNormal();
            // A negative distance shortens the line at both ends. The total length changes by
            // twice the distance.
            Vector3d v_ext = v * distance;
            newline.StartPoint = line.StartPoint - v_ext;
            newline.EndPoint = line.EndPoint + v_ext;

            return newline as Line;
        }

        public static Line getPerpendicularLine(this Line l)
        {
            Point3d org = l.StartPoint + (l.EndPoint - l.StartPoint) / 2;
            Vector3d v = (l.EndPoint - l.StartPoint);
            // GetPerpendicularVector keeps the length of the original vector, so the new line has
            // the same length as the source. It starts at the midpoint of the source.
            v = v.GetPerpendicularVector();
            return new Line(org, org + v);
        }

        public static Line getPerpendicularLine(Point3d sp, Point3d ep)
        {
            Point3d org = sp + (ep - sp) / 2;
            Vector3d v = (ep - sp);
            v = v.GetPerpendicularVector();
            return new Line(org, org + v);
        }

        /// <summary>
        /// Determines the angle in degrees of a line measured on the XY plane.
        /// </summary>
        public static double getAngleDeg(this Line l)
        {
            //Plano XY com origem no ponto inicial da linha
            var plane = new Plane(l.StartPoint, new Vector3d(0.0, 0.0, 1.0));

            //Angle determined in radians between the start and end point of a line
            double angleRad;

            Vector3d valueVector = l.StartPoint.GetVectorTo(l.EndPoint);
            // The angle is measured in the XY plane from the plane's X axis, with a range of 0 to
            // 2π, so the result falls in [0, 360).
            angleRad = valueVector.AngleOnPlane(plane);

            return angleRad * 180 / Math.PI;
        }

        /// <summary>
        ///  https://stackoverflow.com/questions/16261896/determine-if-a-point-is-above-or-below-a-line/35044955#35044955
        /// </summary>
        public static double getSignedDist(this Line l, Point3d p)
        {
            var startPX = l.StartPoint.X;
            var startPY = l.StartPoint.Y;
            var endPX = l.EndPoint.X;
            var endPY = l.EndPoint.Y;

            var pX = p.X;
            var pY = p.Y;

            // This is the 2D cross product divided by the segment length. The sign tells which
            // side of the line the point is on, and a zero-length line divides by zero. Example:
            // for a line from (0,0) to (1,0), the point (0,2) gives -2.
            return ((endPX - startPX) * (startPY - pY) - (startPX - pX) * (endPY - startPY)) / Math.Sqrt((endPX - startPX) * (endPX - startPX) + (endPY - startPY) * (endPY - startPY));
        }

        public static Point3d getNearestPoint(this Line c, Point3d pt) => c.GetClosestPointTo(pt, true);

        public static Point3d getNearestPoint(this Polyline c, Point3d pt) => c.GetClosestPointTo(pt, true);

        #region extend & trim 

        /// <summary>
        /// Swap end vertices of the line geometry.
        /// </summary>
        public static Line swapNodes(this Line l)
        {
            var src = l.StartPoint;
            l.StartPoint = l.EndPoint;
            l.EndPoint = src;
            return l;
        }
        #endregion  extend & trim 

        /// <summary>
        /// Convert line (geometry) to polyline (geometry).
        /// </summary>
        /// <returns>Polyline (geometry)</returns>
        public static Polyline ConvertToPolyline(this Line curve)
        {
            Polyline pl = new Polyline();
            // The polyline takes the line's coordinate system, so the endpoints are mapped into
            // that plane before the vertices are added.
            pl.TransformBy(curve.Ecs);
            Point3d start = curve.StartPoint.TransformBy(pl.Ecs.Inverse());
            pl.AddVertexAt(0, new Point2d(start.X, start.Y), 0, 0, 0);
            Point3d end = curve.EndPoint.TransformBy(pl.Ecs.Inverse());
            pl.AddVertexAt(1, new Point2d(end.X, end.Y), 0, 0, 0);

            return pl;
        }

        public static Polyline toPolyline(this Line l)
        {
            Polyline result = new Polyline();
            // Unlike ConvertToPolyline, this drops Z and uses the world XY plane.
            result.AddVertexAt(0, l.StartPoint.toPoint2D(), 0, 0, 0);
            result.AddVertexAt(1, l.EndPoint.toPoint2D(), 0, 0, 0);

            return result;
        }

        #region math

        /// <summary>
        /// Get the distance along the line from its start to the point of the line closest to pt.
        /// </summary>
        /// <param name="curve">Line</param>
        /// <param name="pt">Point3d</param>
        /// <returns>double</returns>
        public static Double GetDistanceToPoint(this Line curve, Point3d pt)
        {
            Point3d nearestPt = curve.GetClosestPointTo(pt, false);
            double nearestParam = curve.GetParameterAtPoint(nearestPt);
            double dist = curve.GetDistanceAtParameter(nearestParam);
            double dist2 = curve.GetDistanceAtParameter(curve.StartParam);
            // The distance at StartParam is subtracted so the result is measured from the line's
            // start.
            return dist - dist2;
        }

        /// <summary>
        /// Get mid point of the vector.
        /// </summary>
        public static Point3d midPoint(this Line l) =>
            new Point3d((l.StartPoint.X + l.EndPoint.X) / 2, (l.StartPoint.Y + l.EndPoint.Y) / 2, (l.StartPoint.Z + l.EndPoint.Z) / 2);

        public static Point3d midPoint(this Line l, double d)
        {
            // Create a vector pointing along the line
            Point3d start = l.StartPoint;
            Vector3d v = l.EndPoint - l.StartPoint;
            // Find the point which lies at the fraction d of the line
            Vector3d temp = v.MultiplyBy(d);

            return start + temp;
        }
        #endregion  math

        public static Line MoveLine(this Line l, Point3d source, Point3d dest)
        {
            Line geom = l.Clone() as Line;
            geom.TransformBy(Matrix3d.Displacement(
                    new Vector3d(dest.X - source.X, dest.Y - source.Y, 0)));
            return geom;
        }

        public static Line MoveLine(this Line l, double magnitude)
        {
            DBObjectCollection l_offset = l.GetOffsetCurves(magnitude);
            // The result is the offset curve, not the original line. Dispose runs on the
            // collection after the offset line has been taken out of it.
            l = (Line)l_offset[0];
            l_offset.Dispose();
            return l;
        }

        public static Line AdjustLine(this Line l, Polyline cutpl, double magnitude)
        {
            Line gl = new Line(); //Adusted line
            Point3dCollection pts = new Point3dCollection();
            cutpl.IntersectWith(l, Intersect.ExtendBoth, pts, IntPtr.Zero, IntPtr.Zero);
            pts.Length();

            if (pts.Count == 0) //Passage tangente/edge uo é igual ao poly
            {
                // With no intersection, the input line itself is returned.
                gl = l;
            }
            else
            {
                // Only the first intersection is used. The distance along the polyline is shifted
                // back by the magnitude.
                double st = cutpl.GetDistAtPoint(pts[0]);
                st -= magnitude;
                double t, u;
                // A segment 0.01 long on the polyline is centred at the shifted distance and
                // clamped to the polyline's range.
                if (st >= cutpl.Length)
                {
                    t = cutpl.Length - 0.01;
                    u = cutpl.Length;
                }
                else if (st <= 0)
                {
                    t = 0;
                    u = 0.01;
                }
                else
                {
                    t = st - 0.01;
                    u = st + 0.01;
                }

                try
                {
                    Point3d p = cutpl.GetPointAtDist(t < 0 ? 0 : t);
                    Point3d q = cutpl.GetPointAtDist(u > cutpl.Length ? cutpl.Length : u);
                    gl = new Line(p, q);
                }
                catch (Teigha.Runtime.Exception ex)
                {
                    // On failure an empty Line is returned.
                    Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(string.Format("Error adjusting line: {0}", ex.Message));
                }
            }
            return gl; //Return adjusted line
        }
        public static Line getOffset(this Line l, double d)
        {
            var l_offset = l.GetOffsetCurves(d);
            return l_offset[0] as Line;
        }

        /// <summary>
        /// Retorna o ponto mais proximo da lista de pontos.
        /// </summary>
        public static Point3d getNearestOfPoints(this Line l, Point3dCollection pnts)
        {
            Point3d resultPt;
            double shortestDist;
            Point3d[] vertArray = new Point3d[pnts.Count];
            pnts.CopyTo(vertArray, 0);
            // Candidates are ranked by their distance along the line. An empty collection throws
            // here.
            shortestDist = l.GetDistAtPoint(vertArray[0]);
            resultPt = vertArray[0];

            for (int i = 1; i < vertArray.Length; i += 1)
            {
                double d = l.GetDistAtPoint(vertArray[i]);
                if (d < shortestDist)
                {
                    shortestDist = d;
                    resultPt = vertArray[i];
                }
            }

            return resultPt;
        }

        /// <summary>
        /// Retorna o ponto mais distancia da lista de pontos.
        /// </summary>
        public static Point3d getFarthestOfPoints(this Line l, Point3dCollection pnts)
        {
            Point3d resultPt = new Point3d();
            double greaterDist;
            Point3d[] vertArray = new Point3d[pnts.Count];
            pnts.CopyTo(vertArray, 0);
            // An empty collection throws here.
            greaterDist = l.GetDistAtPoint(vertArray[0]);
            resultPt = vertArray[0];

            for (int i = 1; i < vertArray.Length; i += 1)
            {
                double d = l.GetDistAtPoint(vertArray[i]);
                if (d > greaterDist)
                {
                    greaterDist = d;
                    resultPt = vertArray[i];
                }
            }

            return resultPt;
        }

        /// <summary>
        /// Creates a closed rectangle from two lines.
        /// </summary>
        public static Polyline CreateRectangle(this Line uo, Line lo)
        {
            Polyline geom = new Polyline();

            //First Node
            geom.AddVertexAt(0, new Point2d(uo.StartPoint.X, uo.StartPoint.Y), 0, 0, 0);

            //Second Node
            geom.AddVertexAt(0, new Point2d(uo.EndPoint.X, uo.EndPoint.Y), 0, 0, 0);

            //Third Node
            geom.AddVertexAt(0, new Point2d(lo.EndPoint.X, lo.EndPoint.Y), 0, 0, 0);

            //Fourth Node
            geom.AddVertexAt(0, new Point2d(lo.StartPoint.X, lo.StartPoint.Y), 0, 0, 0);

            geom.Closed = true;

            return geom;
        }
    }
}
