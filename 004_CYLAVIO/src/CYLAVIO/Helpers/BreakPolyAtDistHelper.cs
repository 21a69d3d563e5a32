/*
 * Splits a polyline into consecutive new polylines, each covering up to a given length along the
 * original curve. BreakPolylineAtDist walks the curve piece by piece, carrying the previous cut
 * point forward as the next start. For each piece it uses curve parameters to find which segments
 * the start and end fall in, copies whole vertices in between, and trims partial arcs. GetBulge
 * recomputes the bulge of a trimmed arc from its chord and midpoint.
 */
using System;
using System.Collections.Generic;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public static class BreakPolyAtDistHelper
    {
        /// <summary>
        /// Returns new polylines that are not added to any database here, so the caller owns them.
        /// dist must be positive.
        /// </summary>
        public static List<Polyline> BreakPolylineAtDist(Polyline pl, double dist)
        {
            List<Polyline> plines = new List<Polyline>();
            // For a length of 25 and dist 10, Math.Ceiling(2.5) gives 3 pieces.
            int pieceCount = (int)Math.Ceiling(pl.Length / dist);

            int nSegs = ResourceConstants.ReadInt32(98640);
            Point3d pt1 = pl.GetPoint3dAt(nSegs);
            double currentDistAlongPla = dist;
            int vertexIndex = ResourceConstants.ReadInt32(98644);

            for (int i = ResourceConstants.ReadInt32(98648); i < pieceCount; i += ResourceConstants.ReadInt32(98860))
            {
                Polyline polyline = new Polyline();

                // The whole part of a parameter is the index of the segment holding the point. For
                // example, 2.4 gives startSegment 2 and startNextVertex 3. At an exact vertex, the
                // floor and ceiling are equal.
                double paramAtPoint = pl.GetParameterAtPoint(pt1);
                int startSegment = (int)Math.Floor(paramAtPoint);
                int startNextVertex = (int)Math.Ceiling(paramAtPoint);
                Point3d pointAtParam = pl.GetPointAtParameter(startNextVertex);

                Point3d pt2 = pl.GetPointAtDist(currentDistAlongPla);
                double paramAtPoint2 = pl.GetParameterAtPoint(pt2);
                int endSegment = (int)Math.Floor(paramAtPoint2);
                // This is the vertex that opens the segment containing pt2.
                Point3d pointAtParam2 = pl.GetPointAtParameter(endSegment);
                // When both ends lie in one segment and the start comes before the end, the piece
                // is a single span between them. When they lie in different segments, a stored
                // flag decides the branch.
                if (endSegment != startSegment ? ResourceConstants.ReadInt32(98656) != 0 : paramAtPoint < paramAtPoint2)
                {
                    double bulgeAt = pl.GetBulgeAt(startSegment);
                    if ((bulgeAt == ResourceConstants.ReadDouble(98660) ? 1 : 0) == ResourceConstants.ReadInt32(98668))
                    {
                        Point3d endPoint = pt2;
                        // The sampled midpoint needs a parameter between the two end parameters,
                        // because a trimmed arc keeps the curvature but not the bulge of its full
                        // segment.
                        Point3d arcMidPoint = pl.GetPointAtParameter((paramAtPoint + paramAtPoint2) / ResourceConstants.ReadDouble(98672));
                        bulgeAt = GetBulge(pt1, endPoint, arcMidPoint, bulgeAt);
                    }

                    polyline.AddVertexAt(vertexIndex, new Point2d(pt1.X, pt1.Y), bulgeAt, ResourceConstants.ReadDouble(98680), ResourceConstants.ReadDouble(98688));
                    vertexIndex += ResourceConstants.ReadInt32(98696);
                    polyline.AddVertexAt(vertexIndex, new Point2d(pt2.X, pt2.Y), ResourceConstants.ReadDouble(98700), ResourceConstants.ReadDouble(98708), ResourceConstants.ReadDouble(98716));
                    vertexIndex += ResourceConstants.ReadInt32(98724);
                }
                else
                {
                    double bulgeAt2 = pl.GetBulgeAt(startSegment);
                    // A start strictly inside a segment needs a partial span from pt1 to the next
                    // vertex.
                    if (startSegment < paramAtPoint && (bulgeAt2 == ResourceConstants.ReadDouble(98728) ? 1 : 0) == ResourceConstants.ReadInt32(98736))
                    {
                        Point3d endPoint2 = pointAtParam;
                        Point3d arcMidPoint = pl.GetPointAtParameter((paramAtPoint + startNextVertex) / ResourceConstants.ReadDouble(98740));
                        bulgeAt2 = GetBulge(pt1, endPoint2, arcMidPoint, bulgeAt2);
                    }

                    polyline.AddVertexAt(vertexIndex, new Point2d(pt1.X, pt1.Y), bulgeAt2, ResourceConstants.ReadDouble(98748), ResourceConstants.ReadDouble(98756));
                    vertexIndex += ResourceConstants.ReadInt32(98764);
                    // This copies each whole interior vertex with its own bulge and widths, so
                    // unchanged segments keep their shape.
                    for (int sourceVertex = startSegment + 1; sourceVertex < endSegment; sourceVertex += ResourceConstants.ReadInt32(98772))
                    {
                        polyline.AddVertexAt(vertexIndex, pl.GetPoint2dAt(sourceVertex), pl.GetBulgeAt(sourceVertex), pl.GetStartWidthAt(sourceVertex), pl.GetEndWidthAt(sourceVertex));
                        vertexIndex += ResourceConstants.ReadInt32(98768);
                    }

                    bulgeAt2 = pl.GetBulgeAt(endSegment);
                    // If pt2 lies strictly inside its segment, the piece needs that segment's
                    // opening vertex plus a trimmed span to pt2. Otherwise pt2 sits on a vertex
                    // and is added directly.
                    if (endSegment < paramAtPoint2)
                    {
                        if ((bulgeAt2 == ResourceConstants.ReadDouble(98776) ? 1 : 0) == ResourceConstants.ReadInt32(98784))
                        {
                            Point3d endPoint3 = pt2;
                            Point3d arcMidPoint = pl.GetPointAtParameter((paramAtPoint2 + endSegment) / ResourceConstants.ReadDouble(98788));
                            bulgeAt2 = GetBulge(pointAtParam2, endPoint3, arcMidPoint, bulgeAt2);
                        }

                        polyline.AddVertexAt(vertexIndex, new Point2d(pointAtParam2.X, pointAtParam2.Y), bulgeAt2, pl.GetStartWidthAt(endSegment), pl.GetEndWidthAt(endSegment));
                        vertexIndex += ResourceConstants.ReadInt32(98796);
                        polyline.AddVertexAt(vertexIndex, new Point2d(pt2.X, pt2.Y), ResourceConstants.ReadDouble(98800), ResourceConstants.ReadDouble(98808), ResourceConstants.ReadDouble(98816));
                        vertexIndex += ResourceConstants.ReadInt32(98824);
                    }
                    else
                    {
                        polyline.AddVertexAt(vertexIndex, new Point2d(pt2.X, pt2.Y), ResourceConstants.ReadDouble(98828), ResourceConstants.ReadDouble(98836), ResourceConstants.ReadDouble(98844));
                        vertexIndex += ResourceConstants.ReadInt32(98852);
                    }
                }

                plines.Add(polyline);
                // Chaining the start to the last end makes neighbouring pieces share an endpoint.
                pt1 = pt2;
                currentDistAlongPla += dist;
                // The clamp keeps the final, shorter piece ending at the curve's end rather than
                // past it. With length 25, the third target of 30 becomes 25.
                if (currentDistAlongPla > pl.Length)
                {
                    currentDistAlongPla = pl.Length;
                }

                // Each new polyline restarts its vertex numbering.
                vertexIndex = ResourceConstants.ReadInt32(98856);
            }

            return plines;
        }

        /// <summary>
        /// The sign of the result follows the direction of the original bulge. p1 and p2 must
        /// differ, because the chord length is used as a divisor.
        /// </summary>
        public static double GetBulge(Point3d p1, Point3d p2, Point3d arcMid, double bulge)
        {
            Point3d point = default;
            point = new Point3d((p1.X + p2.X) / ResourceConstants.ReadDouble(98864), (p1.Y + p2.Y) / ResourceConstants.ReadDouble(98872), ResourceConstants.ReadDouble(98880));
            // The sagitta is the distance from the arc's midpoint to the chord's midpoint.
            // Dividing it by the chord length, with a stored scale, gives the bulge magnitude.
            double sagitta = arcMid.DistanceTo(point);
            double chordLength = p1.DistanceTo(p2);
            double newBulge = sagitta * ResourceConstants.ReadDouble(98888) / chordLength;
            // The magnitude alone loses the arc's direction, so its sign is adjusted against the
            // original bulge using stored thresholds.
            if (bulge > ResourceConstants.ReadDouble(98896))
            {
                if (newBulge < ResourceConstants.ReadDouble(98904))
                {
                    newBulge = 0.0 - newBulge;
                }
            }
            else if (bulge < ResourceConstants.ReadDouble(98912) && newBulge > ResourceConstants.ReadDouble(98920))
            {
                newBulge = 0.0 - newBulge;
            }

            return newBulge;
        }
    }
}
