/*
 * Estimates the height of a plan-view point on a triangular face with two linear interpolations. A
 * ray in the XY plane from the first vertex through the point is intersected with the opposite
 * edge, and the height there is interpolated between the other two vertices. The height at the
 * point is then interpolated along the line from the first vertex to that edge point.
 * GetPoint(Face, ...) and getZ follow this same path, and both use the three-point GetPoint for
 * each interpolation; the other helpers match line endpoints or drop Z.
 */
namespace CYLAVIO.Extensions {
    using System;
    using Teigha.DatabaseServices;
    using Teigha.Geometry;
    
    
    public static partial class Face3DExtenstions {
        
        /// <summary>
        /// Returns p with the interpolated height instead of only the height. It reads vertices 0,
        /// 1 and 2 only, so a fourth vertex of the face plays no part.
        /// </summary>
        public static Point3d GetPoint(Teigha.DatabaseServices.Face face, Point3d p) {
            Point3d vertexA = face.GetVertexAt(0);
            Point3d vertexB = face.GetVertexAt(1);
            Point3d vertexC = face.GetVertexAt(2);
            // Both lines are flattened to Z = 0, so the intersection is found in plan and its Z
            // carries no height.
            Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(new Point3d(vertexA.X, vertexA.Y, 0), p);
            Teigha.DatabaseServices.Line line2 = new Teigha.DatabaseServices.Line(new Point3d(vertexB.X, vertexB.Y, 0), new Point3d(vertexC.X, vertexC.Y, 0));
            Point3dCollection points = new Point3dCollection();
            line.IntersectWith(line2, global::Teigha.DatabaseServices.Intersect.ExtendThis, points, IntPtr.Zero, IntPtr.Zero);
            Point3d edgePoint = new Point3d();
            if ((points.Count > 0)) {
                edgePoint = points[0];
            }
            // The edge endpoints are reset to the 3D vertices B and C so that the interpolation
            // below can read their Z values.
            line2.StartPoint = vertexB;
            line2.EndPoint = vertexC;
            double x = edgePoint.X;
            Point3d startPoint = line2.StartPoint;
            Point3d endPoint = line2.EndPoint;
            double Z = GetPoint(edgePoint, startPoint, endPoint).Z;
            Teigha.DatabaseServices.Line line3 = new Teigha.DatabaseServices.Line(vertexA, new Point3d(edgePoint.X, edgePoint.Y, Z));
            double X = p.X;
            Point3d startPoint4 = line3.StartPoint;
            Point3d endPoint3 = line3.EndPoint;
            // Only X and Y of the query point affect the ratio, so passing it at Z = 0 does not
            // change the height.
            double height = GetPoint(new Point3d(X, p.Y, 0), startPoint4, endPoint3).Z;
            return new Point3d(p.X, p.Y, height);
        }
        
        public static double GetZ(double x, double x1, double x2, double z1, double z2) {
            double height = 0;
            // Worked example: x = 5, x1 = 0, x2 = 10, z1 = 2, z2 = 6 gives ratio 0.5 and height 4.
            double ratio = ((x - x1) 
                        / (x2 - x1));
            // When x1 equals x2 and x differs, the division yields infinity, and the method falls
            // back to z1.
            if ((double.IsInfinity(ratio) == false)) {
                height = (((z2 - z1) 
                            * ratio) + z1);
            }
            else {
                height = z1;
            }
            return height;
        }
        
        /// <summary>
        /// Returns only the height at p and disposes each temporary line in nested finally blocks,
        /// innermost first.
        /// </summary>
        public static double getZ(this Teigha.DatabaseServices.Face tri, Point2d p) {
            Point3d pointA;
            Point3d pointB;
            Point3d pointC;
            double Z;
            // Each vertex is rebuilt from its own X, Y and Z, which gives the same point as the
            // vertex itself.
            Point3d vertexAt = tri.GetVertexAt(0);
            double x = vertexAt.X;
            Point3d point = tri.GetVertexAt(0);
            double y = point.Y;
            Point3d point2 = tri.GetVertexAt(0);
            pointA = new Point3d(x, y, point2.Z);
            Point3d point3 = tri.GetVertexAt(1);
            double x2 = point3.X;
            Point3d point4 = tri.GetVertexAt(1);
            double num = point4.Y;
            Point3d point5 = tri.GetVertexAt(1);
            pointB = new Point3d(x2, num, point5.Z);
            Point3d point6 = tri.GetVertexAt(2);
            double x3 = point6.X;
            Point3d point7 = tri.GetVertexAt(2);
            double y2 = point7.Y;
            Point3d point8 = tri.GetVertexAt(2);
            pointC = new Point3d(x3, y2, point8.Z);
            // This starting value is always replaced when the body completes; an exception inside
            // the try blocks propagates instead of returning it.
            Z = 1;
            Teigha.DatabaseServices.Line line = new Teigha.DatabaseServices.Line(new Point3d(pointA.X, pointA.Y, 0), new Point3d(p.X, p.Y, 0));
            try {
                Teigha.DatabaseServices.Line line2 = new Teigha.DatabaseServices.Line(new Point3d(pointB.X, pointB.Y, 0), new Point3d(pointC.X, pointC.Y, 0));
                try {
                    Point3dCollection points = new Point3dCollection();
                    // The segment A-p is extended to meet B-C: the ray from A through p.
                    line.IntersectWith(line2, global::Teigha.DatabaseServices.Intersect.ExtendThis, points, IntPtr.Zero, IntPtr.Zero);
                    // If the lines have no intersection, edgePoint keeps its default of (0, 0, 0).
                    Point3d edgePoint = new Point3d();
                    if ((points.Count > 0)) {
                        edgePoint = points[0];
                    }
                    line2.StartPoint = pointB;
                    line2.EndPoint = pointC;
                    double x4 = edgePoint.X;
                    Point3d startPoint = line2.StartPoint;
                    Point3d endPoint = line2.EndPoint;
                    // Example: B = (10, 0, 5) and C = (10, 10, 15) share an X, so for an edge
                    // point at (10, 4) the Y ratio is 0.4 and the edge height is 9.
                    double edgeZ = GetPoint(edgePoint, startPoint, endPoint).Z;
                    Teigha.DatabaseServices.Line line4 = new Teigha.DatabaseServices.Line(pointA, new Point3d(edgePoint.X, edgePoint.Y, edgeZ));
                    try {
                        double X = p.X;
                        Point3d startPoint4 = line4.StartPoint;
                        Point3d endPoint3 = line4.EndPoint;
                        // Continuing the example: with A = (0, 0, 1), the edge point at (10, 4, 9)
                        // and p = (5, 2), the X ratio is 0.5 and Z is 5.
                        Z = GetPoint(new Point3d(X, p.Y, 0), startPoint4, endPoint3).Z;
                    }
                    finally {
                        line4.Dispose();
                    }
                }
                finally {
                    line2.Dispose();
                }
            }
            finally {
                line.Dispose();
            }
            return Z;
        }
        
        /// <summary>
        /// Interpolates Z at p between p1 and p2 and returns p's X and Y with that Z. Example: p =
        /// (5, 0), p1 = (0, 0, 10), p2 = (10, 0, 20) gives Z = 15.
        /// </summary>
        public static Point3d GetPoint(Point3d p, Point3d p1, Point3d p2) {
            double Z = 1;
            double X = p.X;
            double x = p1.X;
            double a = p2.X;
            double Z1 = p1.Z;
            double Z2 = p2.Z;
            // This ratio is computed before the equal-X check and is only used when the X values
            // differ.
            double d = ((X - x) 
                        / (a - x));
            // When the segment runs parallel to the Y axis, the X ratio is meaningless, so Y is
            // used instead.
            if ((a - x == 0)) {
                double y = p.Y;
                double y1 = p1.Y;
                double y2 = p2.Y;
                double yRatio = ((y - y1) 
                            / (y2 - y1));
                Z = (((Z2 - Z1) 
                            * yRatio) + Z1);
            }
            else {
                Z = (((Z2 - Z1) 
                            * d) + Z1);
            }
            // A point within 0.001 of an endpoint in both X and Y takes that endpoint's Z exactly.
            // p1 is tested first.
            if (((Math.Abs((p.X - p1.X)) < 0.001) 
                        && (Math.Abs((p.Y - p1.Y)) < 0.001))) {
                Z = p1.Z;
            }
            else if (((Math.Abs((p.X - p2.X)) < 0.001) 
                        && (Math.Abs((p.Y - p2.Y)) < 0.001))) {
                Z = p2.Z;
            }
            return new Point3d(p.X, p.Y, Z);
        }
        
        /// <summary>
        /// Tests the four endpoint pairings in order and returns the first shared point, or (0, 0,
        /// 0) if none match.
        /// </summary>
        public static Point3d GetCommonPoint(Teigha.DatabaseServices.Line l1, Teigha.DatabaseServices.Line l2) {
            Point3d point = new Point3d();
            if ((l1.StartPoint == l2.StartPoint)) {
                point = l1.StartPoint;
            } else if ((l1.EndPoint == l2.StartPoint)) {
                point = l1.EndPoint;
            }
            else if ((l1.StartPoint == l2.EndPoint)) {
                point = l1.StartPoint;
            }
            else if ((l1.EndPoint == l2.EndPoint)) {
                point = l1.EndPoint;
            }
            return point;
        }
        
        /// <summary>
        /// Returns the endpoint opposite p, or (0, 0, 0) when p is neither endpoint.
        /// </summary>
        public static Point3d GetOtherPoint(Teigha.DatabaseServices.Line l1, Point3d p) {
            Point3d point = new Point3d();
            if ((l1.StartPoint == p)) {
                point = l1.EndPoint;
            }
            else if ((l1.EndPoint == p)) {
                point = l1.StartPoint;
            }
            return point;
        }
        
        /// <summary>
        /// Keeps X and Y and discards Z.
        /// </summary>
        public static Point2d toPoint2D(Point3d p) {
            return new Point2d(p.X, p.Y);
        }
    }
}
