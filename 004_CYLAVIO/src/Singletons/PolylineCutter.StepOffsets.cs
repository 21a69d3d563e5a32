/*
 * Cuts a polyline into pieces by area and builds rotated cut lines from points on a polyline. Each
 * of the three splitting methods takes one piece at a time off a shrinking remainder, using
 * SplitPolylineByLine or SplitPolylineByPolyline with 0 as the last argument. Each then applies
 * the requested coordinate mode to the pieces it returns. ComputeCutLine works on its own: it
 * finds the segment under a point, turns that segment's direction by an angle and extends a line
 * from the point.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;
using System;
using System.Collections.Generic;
using System.Linq;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace Singletons
{
    internal partial class PolylineCutter
    {
        /// <summary>
        /// 等分线
        /// </summary>
        /// <param name="polyline">多段线</param>
        /// <param name="startEdge">起始边</param>
        /// <param name="areas">等分值(平方米)</param>
        /// <param name="blockCenter">街区中心点</param>
        /// <param name="coordinateMode">0转化成数学坐标系,1是CAD坐标系</param>
        /// <returns></returns>
        public static List<Polyline> OffsetPolylineByDistances(Polyline polyline, Line startEdge, List<double> areas, Point3d blockCenter, int coordinateMode = 1)
        {
            List<Polyline> result = new List<Polyline>();
            // The remainder starts as the caller's polyline, so if the first split fails, that
            // same object gets the coordinate mode applied and is returned.
            Polyline remaining = polyline;
            Polyline piece;
            // The explicit enumerator with try/finally acts like a foreach over areas, and each
            // entry is the target area of the next piece, in order.
            List<double>.Enumerator enumerator = areas.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    double area = enumerator.Current;
                    // Splitting always runs with mode 0, and the caller's coordinateMode is
                    // applied afterwards to each piece.
                    List<Polyline> parts = SplitPolylineByLine(remaining, startEdge, area, blockCenter, 0);
                    // Only a split into exactly two parts counts, and any other result ends the
                    // loop with the rest of areas unused. For example, with areas {100, 200, 300},
                    // if the second split fails, the result is the 100 piece plus the untouched
                    // remainder.
                    if (parts.Count == 2)
                    {
                        piece = parts.First();
                        remaining = parts.Last();
                        ApplyCoordinateMode(piece, coordinateMode);
                        result.Add(piece);
                    }
                    else
                    { break; }
                }
            }
            finally
            {
                enumerator.Dispose();
            }
            ApplyCoordinateMode(remaining, coordinateMode);
            // A remainder with no area is dropped, so the result holds either one more entry than
            // the number of successful splits or exactly that number.
            if (remaining.Area > 0) result.Add(remaining);
            return result;
        }

        /// <summary>
        /// 平行分割
        /// </summary>
        /// <param name="polyline">多段线</param>
        /// <param name="referenceLine">参考多段线</param>
        /// <param name="count">分段数</param>
        /// <param name="blockCenter">街区中心点</param>
        /// <param name="coordinateMode">CAD坐标轴Angle是否正常</param>
        /// <returns></returns>
        public static List<Polyline> OffsetPolylineInSteps(Polyline polyline, Polyline referenceLine, int count, Point3d blockCenter, int coordinateMode = 1)
        {
            List<Polyline> result = new List<Polyline>();
            Polyline remaining = polyline;
            Polyline piece;
            // There are count-1 splits, and the last piece is whatever remains, so a count of 1 or
            // less skips the loop and returns only a clone of the input.
            for (int i = 0; i < count - 1; i += 1)
            {
                // The target is the original polyline's area divided by count, not the remainder's
                // area. With area 1200 and count 4, it asks for 300 three times and leaves 300.
                List<Polyline> parts = SplitPolylineByPolyline(remaining, referenceLine, polyline.Area / count, blockCenter, 0);
                // Any non-empty result is accepted, and if there is a single part, First and Last
                // are the same polyline.
                if (parts.Count > 0)
                {
                    piece = parts.First();
                    // Cloning separates the remainder from the parts list before the next pass
                    // splits it.
                    remaining = (Polyline)parts.Last<Polyline>().Clone();
                    ApplyCoordinateMode(piece, coordinateMode);
                    piece = (Polyline)piece.Clone();
                    result.Add(piece);
                }
                else { break; }
            }
            ApplyCoordinateMode(remaining, coordinateMode);
            remaining = (Polyline)remaining.Clone();
            // The remainder is added here without an area check, unlike in
            // OffsetPolylineByDistances.
            result.Add(remaining);
            return result;
        }

        /// <summary>
        /// 垂直分割(平行左边线)
        /// </summary>
        /// <param name="polyline">多段线</param>
        /// <param name="startEdge">起始边</param>
        /// <param name="count">分段数</param>
        /// <param name="blockCenter">街区中心点</param>
        /// <param name="coordinateMode">CAD坐标轴Angle是否正常</param>
        /// <returns></returns>
        public static List<Polyline> OffsetPolylineAlongLineInSteps(Polyline polyline, Line startEdge, int count, Point3d blockCenter, int coordinateMode = 1)
        {
            List<Polyline> result = new List<Polyline>();
            Polyline remaining = polyline;
            Polyline piece;
            for (int i = 0; i < count - 1; i += 1)
            {
                // This uses the same scheme as OffsetPolylineInSteps, but each cut is made against
                // startEdge instead of a reference polyline.
                List<Polyline> parts = SplitPolylineByLine(remaining, startEdge, polyline.Area / count, blockCenter, 0);
                if (parts.Count > 0)
                {
                    piece = parts.First();
                    remaining = (Polyline)parts.Last<Polyline>().Clone();
                    ApplyCoordinateMode(piece, coordinateMode);
                    piece = (Polyline)piece.Clone();
                    result.Add(piece);
                }
                else { break; }
            }
            ApplyCoordinateMode(remaining, coordinateMode);
            remaining = (Polyline)remaining.Clone();
            result.Add(remaining);
            return result;
        }

        /// <summary>
        /// 在多段线上的点按角度生成切割线
        /// </summary>
        /// <param name="point">多段线上的点</param>
        /// <param name="boundary">切割边界</param>
        /// <param name="polyline">所在多段线</param>
        /// <param name="center">中心点</param>
        /// <param name="angle">旋转角度</param>
        /// <returns></returns>
        public static CutLine ComputeCutLine(Point3d point, SP_Polyline boundary, SP_Polyline polyline, Point3d center, double angle)
        {
            CutLine cutLine = null;
            try
            {
                double rotatedX;
                Polyline curve = polyline.getPolyline(false);
                try
                {
                    // The integer part of the parameter is the index of the segment holding the
                    // point, and the fraction is the point's position along that segment.
                    double parameter = curve.GetParameterAtPoint(point);
                    SegmentType segmentType = curve.GetSegmentType((int)parameter);
                    if (segmentType == SegmentType.Line)
                    {
                        LineSegment3d segment = curve.GetLineSegmentAt((int)parameter);
                        try
                        {
                            Vector3d vector3d0 = segment.EndPoint - segment.StartPoint;
                            Vector3d vector3d1 = vector3d0.GetNormal();
                            // This is the standard counterclockwise 2D rotation by angle radians:
                            // a direction of (1,0) turned by π/2 becomes (0,1).
                            rotatedX = vector3d1.X * Math.Cos(angle) - vector3d1.Y * Math.Sin(angle);
                            double rotatedY = vector3d1.X * Math.Sin(angle) + vector3d1.Y * Math.Cos(angle);
                            vector3d0 = new Vector3d(rotatedX, rotatedY, 0);
                            Vector3d vector3d2 = vector3d0.GetNormal();
                            // The cut runs the boundary's perimeter from the point, so it reaches
                            // across the boundary.
                            Point3d endPoint = point + vector3d2 * boundary.Length();
                            cutLine = new CutLine(point, endPoint);
                        }
                        finally
                        {
                            if (segment != null) segment.Dispose();
                        }
                    }
                    else if (segmentType == SegmentType.Arc)
                    {
                        // Because the parameter keeps its fraction, the chord runs from the point
                        // itself to the point one parameter unit further along, and its direction
                        // stands in for the arc's direction.
                        Point3d arcStart = curve.GetPointAtParameter(parameter);
                        Point3d arcEnd = curve.GetPointAtParameter(parameter + 1);
                        Line chord = new Line(arcStart, arcEnd);
                        try
                        {
                            Vector3d vector3d0 = chord.EndPoint - chord.StartPoint;
                            Vector3d vector3d3 = vector3d0.GetNormal();
                            double arcRotatedX = vector3d3.X * Math.Cos(angle) - vector3d3.Y * Math.Sin(angle);
                            double arcRotatedY = vector3d3.X * Math.Sin(angle) + vector3d3.Y * Math.Cos(angle);
                            vector3d0 = new Vector3d(arcRotatedX, arcRotatedY, 0);
                            Vector3d vector3d4 = vector3d0.GetNormal();
                            Point3d arcEndPoint = point + vector3d4 * boundary.Length();
                            cutLine = new CutLine(point, arcEndPoint);
                        }
                        finally
                        {
                            if (chord != null) chord.Dispose();
                        }
                    }
                }
                finally
                {
                    // The polyline returned by getPolyline is disposed here whether or not a cut
                    // line was built.
                    if (curve != null) curve.Dispose();
                }
                return cutLine;
            }
            catch (Teigha.Runtime.Exception)
            {
                // On a Teigha error, such as a point not on the curve or a parameter past its end,
                // the method returns whatever cutLine holds, which is null if it was never built.
                // Segment types other than line or arc also give null.
                return cutLine;
            }
        }
    }
}
