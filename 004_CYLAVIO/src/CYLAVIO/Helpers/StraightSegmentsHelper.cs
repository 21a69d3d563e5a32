/*
 * Builds a new polyline from an existing polyline and two points on it, reading vertices, bulges
 * and widths from the source and appending them to the result one by one with a running index.
 * When HasBulges is true, it keeps everything before the first point and after the second, and it
 * joins the two points with one straight segment. When HasBulges is false, it keeps the longer of
 * the two stretches between the points, measured by distance along the polyline. Both paths first
 * put the points in parameter order. Wherever a point falls inside an arc segment, the part of the
 * arc that is kept gets a new bulge from GetBulge.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public static class StraightSegmentsHelper
    {
        /// <summary>
        /// Returns an empty polyline, without throwing, when the arc path cannot map p1 or p2 to a
        /// parameter. The path without arcs has no such guard. Neither path sets Closed to true.
        /// </summary>
        public static Polyline StraightSegmentsOfPolyline(Polyline pl, Point3d p1, Point3d p2)
        {
            // Every AddVertexAt call below uses an index one past the last vertex added, so each
            // call appends to the end.
            Polyline result = new Polyline();
            if (pl.HasBulges)
            {
                double startParam1 = double.MaxValue;
                double startParam2 = double.MaxValue;
                try
                {
                    // The parameter's integer part is the index of the segment the point lies on,
                    // and its fraction is the position within that segment.
                    startParam1 = pl.GetParameterAtPoint(p1);
                    startParam2 = pl.GetParameterAtPoint(p2);
                }
                catch (Teigha.Runtime.Exception)
                {
                    return result;
                }
                // Swaps the points so that p1 always has the smaller parameter. The parameters are
                // then looked up again rather than swapped.
                if (startParam1 > startParam2)
                {
                    Point3d temp = p1;
                    p1 = p2;
                    p2 = temp;
                    startParam1 = pl.GetParameterAtPoint(p1);
                    startParam2 = pl.GetParameterAtPoint(p2);
                }
                int k = 0;
                // For example, parameter 2.4 gives startIndex1 2, so source vertices 0 and 1 are
                // copied unchanged.
                int startIndex1 = (int)Math.Floor(startParam1);
                for (int i = 0; i < startIndex1; i += 1)
                {
                    result.AddVertexAt(k, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), pl.GetStartWidthAt(i), pl.GetEndWidthAt(i));
                    k += 1;
                }
                Point3d point1 = pl.GetPointAtParameter(startIndex1);
                // True only when p1 lies strictly inside segment startIndex1. In that case the
                // segment is cut at p1 and only its first part is kept.
                if (startIndex1 < startParam1)
                {
                    double bulge = pl.GetBulgeAt(startIndex1);
                    if (bulge != 0)
                    {
                        // Samples the source at the parameter halfway between the segment start
                        // and p1, so GetBulge can measure the sag of the kept part of the arc.
                        Point3d middle = pl.GetPointAtParameter((startParam1 + startIndex1) / 2);
                        bulge = StraightSegmentsHelper.GetBulge(p1, point1, middle, bulge);
                    }
                    result.AddVertexAt(
                        k,
                        new Point2d(point1.X, point1.Y),
                        bulge,
                        pl.GetStartWidthAt(startIndex1),
                        pl.GetEndWidthAt(startIndex1)
                        );
                    k += 1;
                    // A bulge of zero on p1 makes the segment from p1 to the next vertex added,
                    // p2, a straight line.
                    result.AddVertexAt(k,
                        new Point2d(p1.X, p1.Y),
                        0,
                        pl.GetStartWidthAt(startIndex1),
                        pl.GetEndWidthAt(startIndex1)
                        );
                    k += 1;
                }
                else
                {
                    result.AddVertexAt(k,
                        new Point2d(p1.X, p1.Y),
                        0,
                        pl.GetStartWidthAt(startIndex1),
                        pl.GetEndWidthAt(startIndex1)
                        );
                    k += 1;
                }
                // For p2 at parameter 5.3, startIndex2 is 5 and i1 is 6, so the part of segment 5
                // that runs from p2 to vertex 6 is kept.
                int startIndex2 = (int)Math.Floor(startParam2);
                Point3d point2 = pl.GetPointAtParameter(startIndex2);
                int i1 = (int)Math.Ceiling(startParam2);
                Point3d point3 = pl.GetPointAtParameter(i1);
                if (startParam2 < i1)
                {
                    double bulge = pl.GetBulgeAt(startIndex2);
                    if (bulge != 0)
                    {
                        Point3d middle = pl.GetPointAtParameter((startParam2 + i1) / 2);
                        bulge = StraightSegmentsHelper.GetBulge(p2, point3, middle, bulge);
                    }
                    result.AddVertexAt(k,
                        new Point2d(p2.X, p2.Y),
                        bulge,
                        pl.GetStartWidthAt(startIndex2),
                        pl.GetEndWidthAt(startIndex2)
                        );
                    k += 1;
                    // The modulo wraps to vertex 0 when i1 equals the vertex count, which happens
                    // when p2 lies on the closing segment.
                    result.AddVertexAt(
                        k,
                        new Point2d(point3.X, point3.Y),
                        pl.GetBulgeAt(i1 % pl.NumberOfVertices),
                        pl.GetStartWidthAt(i1 % pl.NumberOfVertices),
                        pl.GetEndWidthAt(i1 % pl.NumberOfVertices)
                        );
                    k += 1;

                }
                else
                {
                    // Here p2 sits on vertex startIndex2, so p2 takes that vertex's place and its
                    // outgoing bulge.
                    result.AddVertexAt(k,
                        new Point2d(p2.X, p2.Y),
                        pl.GetBulgeAt(startIndex2),
                        pl.GetStartWidthAt(startIndex2),
                        pl.GetEndWidthAt(startIndex2)
                        );
                    k += 1;
                }

                // Resumes copying after i1, because vertex i1 was already added above or was
                // replaced by p2.
                for (int i = i1 + 1; i < pl.NumberOfVertices; i += 1)
                {
                    result.AddVertexAt(k, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), pl.GetStartWidthAt(i), pl.GetEndWidthAt(i));
                    k += 1;
                }
            }
            else
            {
                double startParam1 = pl.GetParameterAtPoint(p1);
                double startParam2 = pl.GetParameterAtPoint(p2);
                if (startParam1 > startParam2)
                {
                    Point3d temp = p1;
                    p1 = p2;
                    p2 = temp;
                    startParam1 = pl.GetParameterAtPoint(p1);
                    startParam2 = pl.GetParameterAtPoint(p2);
                }

                // v1 is the distance along the polyline from p1 to p2, and v2 is the rest of its
                // length. With length 100, p1 at 20 and p2 at 90, v1 is 70 and v2 is 30, so the
                // stretch from p1 to p2 is kept. With p2 at 70, both are 50, and the wrapped
                // stretch is kept.
                double v1 = pl.GetDistanceAtParameter(startParam2) - pl.GetDistanceAtParameter(startParam1);
                double v2 = pl.Length - v1;
                int idx = 0;
                if (v1 > v2)
                {
                    int startIndex1 = (int)Math.Floor(startParam1);
                    int endIndex1 = (int)Math.Ceiling(startParam1);
                    Point3d point1 = pl.GetPointAtParameter(endIndex1);
                    int startIndex2 = (int)Math.Floor(startParam2);
                    Point3d point2 = pl.GetPointAtParameter(startIndex2);
                    // If p1 lies inside a segment, the result starts at p1 itself. Otherwise the
                    // copy loop below starts at the vertex where p1 lies.
                    if (startIndex1 < startParam1)
                    {
                        double bulge = pl.GetBulgeAt(startIndex1);
                        if (bulge != 0)
                        {
                            Point3d middle = pl.GetPointAtParameter((startParam1 + endIndex1) / 2);
                            bulge = StraightSegmentsHelper.GetBulge(p1, point1, middle, bulge);
                        }
                        result.AddVertexAt(idx,
                            new Point2d(p1.X, p1.Y),
                            bulge,
                            pl.GetStartWidthAt(startIndex1),
                            pl.GetEndWidthAt(startIndex1)
                            );
                        idx += 1;
                    }
                    // Copies the whole source vertices that lie strictly between p1 and p2.
                    for (int i = endIndex1; i < startIndex2; i += 1)
                    {
                        result.AddVertexAt(idx,
                            pl.GetPoint2dAt(i),
                            pl.GetBulgeAt(i),
                            pl.GetStartWidthAt(i),
                            pl.GetEndWidthAt(i)
                            );
                        idx += 1;
                    }
                    if (startIndex2 < startParam2)
                    {
                        double bulge = pl.GetBulgeAt(startIndex2);
                        if (bulge != 0)
                        {
                            Point3d middle = pl.GetPointAtParameter((startParam2 + startIndex2) / 2);
                            bulge = StraightSegmentsHelper.GetBulge(p2, point2, middle, bulge);
                        }
                        // False when p1 and p2 lie inside the same segment. Then no vertex between
                        // them is added, and the result runs straight from p1 to p2.
                        if (endIndex1 <= startIndex2)
                        {
                            result.AddVertexAt(idx,
                                new Point2d(point2.X, point2.Y),
                                bulge,
                                pl.GetStartWidthAt(startIndex2),
                                pl.GetEndWidthAt(startIndex2)
                                );
                            idx += 1;
                        }
                        // p2 ends the result, so its bulge is zero. Its widths come from the
                        // vertex after startIndex2, and the modulo wraps past the last vertex.
                        result.AddVertexAt(idx,
                            new Point2d(p2.X, p2.Y),
                            0,
                            pl.GetStartWidthAt((startIndex2 + 1) % pl.NumberOfVertices),
                            pl.GetEndWidthAt((startIndex2 + 1) % pl.NumberOfVertices)
                            );
                        idx += 1;
                    }
                    else
                    {
                        result.AddVertexAt(idx,
                            new Point2d(p2.X, p2.Y),
                            0,
                            pl.GetStartWidthAt(startIndex2),
                            pl.GetEndWidthAt(startIndex2)
                            );
                        idx += 1;
                    }
                    // The result is an open piece of the source, not a loop.
                    result.Closed = false;
                }
                else
                {
                    // This branch keeps the stretch that starts at p2, runs to the last vertex,
                    // wraps to vertex 0 and ends at p1.
                    int startIndex2 = (int)Math.Floor(startParam2);
                    Point3d point2 = pl.GetPointAtParameter(startIndex2);
                    int endIndex2 = (int)Math.Ceiling(startParam2);
                    Point3d point3 = pl.GetPointAtParameter(endIndex2);
                    int startIndex1 = (int)Math.Floor(startParam1);
                    Point3d point1 = pl.GetPointAtParameter(startIndex1);
                    int endIndex1 = (int)Math.Ceiling(startParam1);
                    Point3d point4 = pl.GetPointAtParameter(endIndex1);
                    // If p2 lies inside a segment, the result starts at p2, with the bulge of the
                    // part of the arc from p2 to vertex endIndex2.
                    if (startIndex2 < startParam2)
                    {
                        double bulge = pl.GetBulgeAt(startIndex2);
                        if (bulge != 0)
                        {
                            Point3d middle = pl.GetPointAtParameter((startParam2 + endIndex2) / 2);
                            bulge = StraightSegmentsHelper.GetBulge(p2, point3, middle, bulge);
                        }
                        result.AddVertexAt(idx,
                            new Point2d(p2.X, p2.Y),
                            bulge,
                            pl.GetStartWidthAt(startIndex2),
                            pl.GetEndWidthAt(startIndex2)
                            );
                        idx += 1;
                    }
                    // Copies from the end of p2's segment through the last source vertex.
                    for (int i = endIndex2; i < pl.NumberOfVertices; i += 1)
                    {
                        result.AddVertexAt(idx,
                            pl.GetPoint2dAt(i),
                            pl.GetBulgeAt(i),
                            pl.GetStartWidthAt(i),
                            pl.GetEndWidthAt(i)
                            );
                        idx += 1;
                    }
                    // Then wraps to vertex 0 and copies up to the start of p1's segment.
                    for (int i = 0; i < startIndex1; i += 1)
                    {
                        result.AddVertexAt(idx,
                            pl.GetPoint2dAt(i),
                            pl.GetBulgeAt(i),
                            pl.GetStartWidthAt(i),
                            pl.GetEndWidthAt(i)
                            );
                        idx += 1;
                    }
                    // If p1 lies inside a segment, vertex startIndex1 is added with the bulge of
                    // the part of the arc up to p1, and p1 then closes off the result.
                    if (startIndex1 < startParam1)
                    {
                        double bulge = pl.GetBulgeAt(startIndex1);
                        if (bulge != 0)
                        {
                            Point3d middle = pl.GetPointAtParameter((startParam1 + startIndex1) / 2);
                            bulge = StraightSegmentsHelper.GetBulge(p1, point1, middle, bulge);
                        }
                        result.AddVertexAt(idx,
                            new Point2d(point1.X, point1.Y),
                            bulge,
                            pl.GetStartWidthAt(startIndex1),
                            pl.GetEndWidthAt(startIndex1)
                            );
                        idx += 1;
                        result.AddVertexAt(
                            idx,
                            new Point2d(p1.X, p1.Y),
                            0,
                            pl.GetStartWidthAt((startIndex1 + 1) % pl.NumberOfVertices),
                            pl.GetEndWidthAt((startIndex1 + 1) % pl.NumberOfVertices)
                            );
                        idx += 1;
                    }
                    else
                    {
                        result.AddVertexAt(idx,
                            new Point2d(p1.X, p1.Y),
                            0,
                            pl.GetStartWidthAt(startIndex1),
                            pl.GetEndWidthAt(startIndex1)
                            );
                        idx += 1;
                    }
                    result.Closed = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the bulge of the arc through p1, p2 and arcMid, where arcMid is taken as the
        /// arc's midpoint. The magnitude is the sag divided by half the chord, and the sign comes
        /// from the bulge argument. The order of p1 and p2 does not affect the result.
        /// </summary>
        public static double GetBulge(Point3d p1, Point3d p2, Point3d arcMid, double bulge)
        {
            Point3d middle = new Point3d((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);
            double middleHeight = arcMid.DistanceTo(middle);
            double chord = p1.DistanceTo(p2);
            // For example, p1 (-1,0), p2 (1,0) and arcMid (0,1) give a sag of 1 and a chord of 2,
            // so the result is 1, the bulge of a half circle. If p1 equals p2, the chord is zero
            // and the double division yields infinity or NaN.
            double bulgeHeight = middleHeight * 2 / chord;
            // The sag is a distance, so bulgeHeight is never negative here. A negative bulge
            // argument flips it, and a zero argument leaves it positive.
            if (bulge > 0)
            {
                if (bulgeHeight < 0)
                    bulgeHeight = -bulgeHeight;
            }
            else if (bulge < 0)
            {
                if (bulgeHeight > 0)
                    bulgeHeight = -bulgeHeight;
            }
            return bulgeHeight;
        }
    }
}
