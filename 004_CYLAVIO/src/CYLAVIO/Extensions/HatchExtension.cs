/*
 * Builds standalone 3D curve entities that trace a hatch's boundary loops. A polyline loop becomes
 * one Polyline. In any other loop, each 2D edge is lifted onto the hatch's plane and becomes a
 * Line, Arc, Ellipse or Spline. Edge types outside those four are skipped, so that loop may come
 * back with gaps.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{

    public static class HatchExtension
    {
        /// <summary>
        /// Curves follow loop order and then edge order, so a hatch with no loops gives an empty
        /// list. The entities are only built in memory here and are never added to a drawing
        /// database.
        /// </summary>
        public static List<Curve> GetBoundary(this Hatch hatch)
        {
            List<Curve> curves = new List<Curve>();
            for (int i = 0; i < hatch.NumberOfLoops; i += 1)
            {
                HatchLoop loop = hatch.GetLoopAt(i);

                if (loop.IsPolyline)
                {
                    var vertices = loop.Polyline;
                    var polyline = new Polyline(vertices.Count);
                    for (int j = 0; j < vertices.Count; j += 1)
                    {
                        var vertex = vertices[j];
                        // Each vertex keeps its bulge, so arc segments survive, while start and
                        // end widths are forced to zero.
                        polyline.AddVertexAt(j, vertex.Vertex, vertex.Bulge, 0, 0);
                    }
                    // Vertex coordinates are 2D in the hatch plane, so copying the hatch's
                    // elevation and normal places the polyline in that same plane.
                    polyline.Elevation = hatch.Elevation;

                    polyline.Normal = hatch.Normal;
                    curves.Add(polyline);
                }

                else
                {
                    // Every 2D point below goes through Point3d(plane, point2d), which maps it
                    // into this plane in world space.
                    var plane = hatch.GetPlane();
                    var cs = loop.Curves;
                    foreach (var curve in cs)
                    {
                        switch (curve)
                        {
                            case LineSegment2d lineSeg:
                                var p1 = new Point3d(plane, lineSeg.StartPoint);
                                var p2 = new Point3d(plane, lineSeg.EndPoint);
                                var lineEnt = new Line(p1, p2);
                                curves.Add(lineEnt);
                                break;
                            case CircularArc2d circularArc:
                                // A clockwise arc is rewritten as a counterclockwise one over the
                                // same sweep by negating and swapping its angles. For example,
                                // clockwise 0 to π/2 becomes -π/2 to 0.
                                double start = circularArc.IsClockWise ? -circularArc.EndAngle : circularArc.StartAngle;
                                double end = circularArc.IsClockWise ? -circularArc.StartAngle : circularArc.EndAngle;

                                var center = new Point3d(plane, circularArc.Center);
                                var normal = hatch.Normal;
                                var radius = circularArc.Radius;
                                // The 2D arc's angles are measured from its reference vector, so
                                // that vector's angle is added to give angles from the x axis.
                                var startAng = circularArc.ReferenceVector.Angle;
                                var cArc = new Arc(
                                    center,
                                    normal,
                                    radius,
                                    startAng + start,
                                    startAng + end
                            );
                                curves.Add(cArc);
                                break;
                            case EllipticalArc2d ellipticalArc:
                                double majorRadius = ellipticalArc.MajorRadius;
                                double minorRadius = ellipticalArc.MinorRadius;
                                double radiusRatio = minorRadius / majorRadius;
                                double startAngleParametrized = ellipticalArc.IsClockWise ? -ellipticalArc.EndAngle : ellipticalArc.StartAngle;
                                double endAngleParametrized = ellipticalArc.IsClockWise ? -ellipticalArc.StartAngle : ellipticalArc.EndAngle;

                                // The major radius scales the major axis to full length. Atan2(sin
                                // t·minor, cos t·major) turns the parameter t into the polar angle
                                // of the point it reaches on the ellipse. With major 2, minor 1
                                // and t = π/4, that is atan2(0.707, 1.414) ≈ 0.4636.
                                var cenEllipse = new Ellipse(
                                    new Point3d(plane, ellipticalArc.Center),
                                    hatch.Normal,
                                    ellipticalArc.MajorAxis.Convert3d(plane) * majorRadius,
                                    radiusRatio,
                                    Math.Atan2(Math.Sin(startAngleParametrized) * minorRadius, Math.Cos(startAngleParametrized) * majorRadius),
                                    Math.Atan2(Math.Sin(endAngleParametrized) * minorRadius, Math.Cos(endAngleParametrized) * majorRadius)
                                    );
                                curves.Add(cenEllipse);
                                break;
                            case NurbCurve2d nurbCurve:
                                // Control points are lifted into the plane, while knots and
                                // weights are copied unchanged.
                                Point3dCollection controlPoints = new Point3dCollection();
                                for (int j = 0; j < nurbCurve.NumControlPoints; j += 1)
                                {
                                    controlPoints.Add(new Point3d(plane, nurbCurve.ControlPointAt(j)));
                                }
                                DoubleCollection knots = new DoubleCollection();
                                for (int j = 0; j < nurbCurve.NumKnots; j += 1)
                                {
                                    knots.Add(nurbCurve.KnotAt(j));
                                }
                                DoubleCollection weights = new DoubleCollection();
                                for (int j = 0; j < nurbCurve.NumWeights; j += 1)
                                {
                                    weights.Add(nurbCurve.WeightAt(j));
                                }
                                // The spline is built as non-periodic, with zero control-point and
                                // knot tolerances.
                                var spline = new Spline(nurbCurve.Degree, nurbCurve.IsRational, nurbCurve.IsClosed(),
                                    false, controlPoints, knots, weights,
                                    0.0, 0.0);
                                curves.Add(spline);
                                break;
                            // Unhandled edge types add nothing, so callers cannot assume the
                            // returned curves close each loop.
                            default:
                                break;
                        }
                    }

                }
            }
            return curves;
        }
    }
}
