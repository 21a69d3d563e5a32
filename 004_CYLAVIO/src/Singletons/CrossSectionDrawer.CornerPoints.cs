/*
 * Cuts the triangle spanned by three points along the segment between the two points that
 * GetPointsAtLevelFromSpLines returns for a level, and returns the two resulting pieces as point
 * collections. A temporary polyline through the corners turns each cut point into a curve
 * parameter. Whether that parameter is whole or fractional decides the branch. One branch builds a
 * four-point piece and a three-point piece, and the other builds two three-point pieces. Teigha
 * exceptions are caught and ignored, so callers can receive partly filled or empty collections.
 */
#region

using System;
using System.Collections.Generic;

using Teigha.DatabaseServices;
using Teigha.Geometry;

#endregion

namespace Singletons;

internal partial class CrossSectionDrawer {
    /// <summary>
    /// The level argument is used only by GetPointsAtLevelFromSpLines; the three points are both
    /// the triangle's corners and the reference points that results are snapped back onto.
    /// </summary>
    public static (Point3dCollection, Point3dCollection) BuildCornerPoints(
        Point3d   firstPoint,
        Point3d   secondPoint,
        Point3d   thirdPoint,
        double level) {
        (Point3d levelStartPoint, Point3d levelEndPoint) =
            GetPointsAtLevelFromSpLines(firstPoint, secondPoint, thirdPoint, level);

        Point3d startPoint = levelStartPoint;
        Point3d endPoint   = levelEndPoint;

        var   firstPart  = new Point3dCollection();
        var   secondPart = new Point3dCollection();

        // The polyline only maps points to parameters and parameters back to vertices; it is not
        // added to any database here, and the using declaration disposes it on return, including
        // after a caught exception.
        using var triangle = new Polyline();

        // The vertex index, bulge and widths all come from ResourceConstants, and the Point2d
        // drops each corner's Z, so points read back from this outline do not carry the input
        // heights.
        triangle.AddVertexAt(ResourceConstants.ReadInt32(136412),
                             new Point2d(firstPoint.X, firstPoint.Y),
                             ResourceConstants.ReadDouble(136416),
                             ResourceConstants.ReadDouble(136424),
                             ResourceConstants.ReadDouble(136432));

        triangle.AddVertexAt(ResourceConstants.ReadInt32(136440),
                             new Point2d(secondPoint.X, secondPoint.Y),
                             ResourceConstants.ReadDouble(136444),
                             ResourceConstants.ReadDouble(136452),
                             ResourceConstants.ReadDouble(136460));

        triangle.AddVertexAt(ResourceConstants.ReadInt32(136468),
                             new Point2d(thirdPoint.X, thirdPoint.Y),
                             ResourceConstants.ReadDouble(136472),
                             ResourceConstants.ReadDouble(136480),
                             ResourceConstants.ReadDouble(136488));

        // A fourth vertex repeats firstPoint, closing the outline back to its start so that the
        // edge from thirdPoint to firstPoint is also a segment with its own parameter range.
        triangle.AddVertexAt(ResourceConstants.ReadInt32(136496),
                             new Point2d(firstPoint.X, firstPoint.Y),
                             ResourceConstants.ReadDouble(136500),
                             ResourceConstants.ReadDouble(136508),
                             ResourceConstants.ReadDouble(136516));

        // These keep the input corners with their original Z, for the snapping loops below.
        var vertices = new List<Point3d>();
        vertices.Add(firstPoint);
        vertices.Add(secondPoint);
        vertices.Add(thirdPoint);
        List<Point3d> trianglePoints = vertices;

        try {
            // GetParameterAtPoint gives a whole number at a vertex and a fraction inside a
            // segment. For example, 1.4 lies on the segment between vertex indices 1 and 2, which
            // Floor and Ceiling recover. The query point keeps startPoint's X and Y but takes its
            // Z from ResourceConstants, because the outline was built from X and Y only.
            double startParameter =
                triangle.GetParameterAtPoint(new Point3d(startPoint.X, startPoint.Y,
                                                         ResourceConstants.ReadDouble(136524)));

            double endParameter =
                triangle.GetParameterAtPoint(new Point3d(endPoint.X, endPoint.Y,
                                                         ResourceConstants.ReadDouble(136532)));

            // When startParameter is fractional, the result is whether endParameter's wholeness
            // flag equals a ResourceConstants integer; when it is whole, a ResourceConstants
            // integer alone decides.
            bool bothInsideSegments = Math.Floor(startParameter) != startParameter
                ? (Math.Floor(endParameter) == endParameter ? 1 : 0) == ResourceConstants.ReadInt32(136540)
                : ResourceConstants.ReadInt32(136544) != 0;

            if (bothInsideSegments) {
                // Floor and Ceiling of each parameter give the two ends of the edge that the cut
                // point lies on.
                var firstCorner  = triangle.GetPoint3dAt((int)Math.Floor(startParameter));
                var secondCorner = triangle.GetPoint3dAt((int)Math.Ceiling(startParameter));
                var thirdCorner  = triangle.GetPoint3dAt((int)Math.Floor(endParameter));
                var fourthCorner = triangle.GetPoint3dAt((int)Math.Ceiling(endParameter));

                using var firstEdge  = new Line(firstCorner, secondCorner);
                using var secondEdge = new Line(thirdCorner, fourthCorner);

                // The corner shared by the two cut edges comes from PickCommonEndpoint; the far
                // end of each edge, from PickEndpointNotEqualTo, becomes an outer corner of the
                // four-point piece, with the cut points between them.
                var commonPoint = PickCommonEndpoint(firstEdge, secondEdge);

                firstCorner  = PickEndpointNotEqualTo(firstEdge, commonPoint);
                secondCorner = startPoint;
                thirdCorner  = endPoint;
                fourthCorner = PickEndpointNotEqualTo(secondEdge, commonPoint);

                // Each computed point is replaced by a matching input corner, so results can carry
                // the caller's exact coordinates and Z instead of values read back from the flat
                // outline. If the X gap is within a ResourceConstants tolerance, the Y-gap outcome
                // is compared with a ResourceConstants integer. Otherwise, a ResourceConstants
                // integer alone decides. A nonzero result replaces the point, and a later input
                // corner can overwrite an earlier match.
                foreach (var point in trianglePoints) {
                    if ((Math.Abs(firstCorner.X - point.X) <= ResourceConstants.ReadDouble(136548)
                            ? ((Math.Abs(firstCorner.Y - point.Y) <= ResourceConstants.ReadDouble(136556) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136564) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136568)) != 0) {
                        firstCorner = point;
                    }

                    if ((Math.Abs(secondCorner.X - point.X) <= ResourceConstants.ReadDouble(136572)
                            ? ((Math.Abs(secondCorner.Y - point.Y) <= ResourceConstants.ReadDouble(136580) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136588) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136592)) != 0) {
                        secondCorner = point;
                    }

                    if ((Math.Abs(thirdCorner.X - point.X) <= ResourceConstants.ReadDouble(136596)
                            ? ((Math.Abs(thirdCorner.Y - point.Y) <= ResourceConstants.ReadDouble(136604) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136612) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136616)) != 0) {
                        thirdCorner = point;
                    }

                    if ((Math.Abs(fourthCorner.X - point.X) <= ResourceConstants.ReadDouble(136620)
                            ? ((Math.Abs(fourthCorner.Y - point.Y) <= ResourceConstants.ReadDouble(136628) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136636) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136640)) != 0) {
                        fourthCorner = point;
                    }

                    if ((Math.Abs(commonPoint.X - point.X) <= ResourceConstants.ReadDouble(136644)
                            ? ((Math.Abs(commonPoint.Y - point.Y) <= ResourceConstants.ReadDouble(136652) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136660) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136664)) != 0) {
                        commonPoint = point;
                    }
                }

                // firstPart runs outer corner, start cut point, end cut point, outer corner, using
                // the snapped copies.
                firstPart.Add(firstCorner);
                firstPart.Add(secondCorner);
                firstPart.Add(thirdCorner);
                firstPart.Add(fourthCorner);

                // secondPart uses startPoint and endPoint as they came from
                // GetPointsAtLevelFromSpLines, not the snapped secondCorner and thirdCorner, plus
                // the shared corner.
                secondPart.Add(startPoint);
                secondPart.Add(endPoint);
                secondPart.Add(commonPoint);
            } else {
                // If neither wholeness test below passes, these stay default(Point3d) and are
                // still added to both parts.
                Point3d vertexOnLevel  = default;
                Point3d levelPoint     = default;
                Point3d oppositePoint  = default;
                Point3d remainingPoint = default;

                // This branch takes startParameter's vertex as the corner on the cut line.
                // oppositePoint is the vertex at the floor of endParameter, which is the start of
                // the edge endPoint lies on, and remainingPoint is the vertex at the ceiling of
                // startParameter.
                if ((Math.Floor(startParameter) == startParameter ? 1 : 0) == ResourceConstants.ReadInt32(136668)) {
                    vertexOnLevel  = triangle.GetPoint3dAt((int)Math.Floor(startParameter));
                    levelPoint     = startPoint;
                    oppositePoint  = triangle.GetPoint3dAt((int)Math.Floor(endParameter));
                    remainingPoint = triangle.GetPoint3dAt((int)Math.Ceiling(startParameter));
                } else if ((Math.Floor(endParameter) == endParameter ? 1 : 0) == ResourceConstants.ReadInt32(136672)) {
                    vertexOnLevel  = triangle.GetPoint3dAt((int)Math.Floor(endParameter));
                    levelPoint     = endPoint;
                    oppositePoint  = triangle.GetPoint3dAt((int)Math.Floor(startParameter));
                    remainingPoint = triangle.GetPoint3dAt((int)Math.Ceiling(endParameter));
                }

                // This is the same tolerance snapping as in the other branch, applied to this
                // branch's four points.
                foreach (var point in trianglePoints) {
                    if ((Math.Abs(vertexOnLevel.X - point.X) <= ResourceConstants.ReadDouble(136676)
                            ? ((Math.Abs(vertexOnLevel.Y - point.Y) <= ResourceConstants.ReadDouble(136684) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136692) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136696)) != 0) {
                        vertexOnLevel = point;
                    }

                    if ((Math.Abs(levelPoint.X - point.X) <= ResourceConstants.ReadDouble(136700)
                            ? ((Math.Abs(levelPoint.Y - point.Y) <= ResourceConstants.ReadDouble(136708) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136716) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136720)) != 0) {
                        levelPoint = point;
                    }

                    if ((Math.Abs(oppositePoint.X - point.X) <= ResourceConstants.ReadDouble(136724)
                            ? ((Math.Abs(oppositePoint.Y - point.Y) <= ResourceConstants.ReadDouble(136732) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136740) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136744)) != 0) {
                        oppositePoint = point;
                    }

                    if ((Math.Abs(remainingPoint.X - point.X) <= ResourceConstants.ReadDouble(136748)
                            ? ((Math.Abs(remainingPoint.Y - point.Y) <= ResourceConstants.ReadDouble(136756) ? 0 : 1) ==
                               ResourceConstants.ReadInt32(136764) ? 1 : 0)
                            : ResourceConstants.ReadInt32(136768)) != 0) {
                        remainingPoint = point;
                    }
                }

                // The two three-point pieces share levelPoint and oppositePoint; firstPart adds
                // vertexOnLevel, while secondPart adds remainingPoint.
                firstPart.Add(vertexOnLevel);
                firstPart.Add(levelPoint);
                firstPart.Add(oppositePoint);

                secondPart.Add(remainingPoint);
                secondPart.Add(levelPoint);
                secondPart.Add(oppositePoint);
            }
        } catch (Teigha.Runtime.Exception) { }

        // This is also reached after a caught Teigha exception; the collections then hold whatever
        // was added before it, which is nothing if the failure came during the parameter lookups.
        return (firstPart, secondPart);
    }
}
