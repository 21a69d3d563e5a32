// Stand-in for the CAD host's API (Teigha.Geometry): planes, coordinate systems and scale factors.
using System;

namespace Teigha.Geometry
{
    public class Plane : Entity3d
    {
        public Plane() : this(Point3d.Origin, Vector3d.ZAxis) { }

        /// <summary>The plane through origin at right angles to normal; its U axis follows the arbitrary-axis rule.</summary>
        public Plane(Point3d origin, Vector3d normal)
        {
            PointOnPlane = origin;
            Normal = normal.GetNormal();
            UAxis = ArbitraryXAxis(Normal);
            VAxis = Normal.CrossProduct(UAxis);
        }

        /// <summary>The plane through origin spanned by uAxis and vAxis.</summary>
        public Plane(Point3d origin, Vector3d uAxis, Vector3d vAxis)
        {
            PointOnPlane = origin;
            Normal = uAxis.CrossProduct(vAxis).GetNormal();
            UAxis = uAxis.GetNormal();
            VAxis = Normal.CrossProduct(UAxis);
        }

        public static Plane XYPlane => new Plane();

        public Point3d PointOnPlane { get; }
        public Vector3d Normal { get; }
        internal Vector3d UAxis { get; }
        internal Vector3d VAxis { get; }

        /// <summary>The X axis of the coordinate system of a plane with this normal: the arbitrary-axis
        /// rule of drawing files (world Y x N when N is near the Z axis, else world Z x N).</summary>
        internal static Vector3d ArbitraryXAxis(Vector3d normal)
        {
            Vector3d n = normal.GetNormal();
            Vector3d x = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64
                ? Vector3d.YAxis.CrossProduct(n)
                : Vector3d.ZAxis.CrossProduct(n);
            return x.GetNormal();
        }

        public Matrix3d GetPlaneToWorldTransform() => Matrix3d.PlaneToWorld(this);

        public CoordinateSystem3d GetCoordinateSystem() => new CoordinateSystem3d(PointOnPlane, UAxis, VAxis);

        /// <summary>The world point of plane coordinates (u, v).</summary>
        public Point3d EvaluatePoint(Point2d p) => PointOnPlane + UAxis * p.X + VAxis * p.Y;

        /// <summary>The distance from the point to the plane (not signed).</summary>
        public double DistanceTo(Point3d p) => Math.Abs((p - PointOnPlane).DotProduct(Normal));
    }

    public struct CoordinateSystem3d
    {
        public CoordinateSystem3d(Point3d origin, Vector3d xAxis, Vector3d yAxis)
        {
            Origin = origin;
            Xaxis = xAxis;
            Yaxis = yAxis;
        }

        public Point3d Origin { get; }
        public Vector3d Xaxis { get; }
        public Vector3d Yaxis { get; }
        public Vector3d Zaxis => Xaxis.CrossProduct(Yaxis).GetNormal();
    }

    public struct Scale3d
    {
        public Scale3d(double factor) : this(factor, factor, factor) { }
        public Scale3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
    }
}
