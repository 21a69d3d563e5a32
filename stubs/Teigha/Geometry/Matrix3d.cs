// Stand-in for the CAD host's API (Teigha.Geometry): a 4x4 transform of space (row-major,
// points as columns: p' = M * p).
using System;
using System.Globalization;

namespace Teigha.Geometry
{
    public struct Matrix3d : IEquatable<Matrix3d>
    {
        private readonly double[] e;

        /// <summary>The sixteen elements, row by row.</summary>
        public Matrix3d(double[] elements)
        {
            if (elements == null || elements.Length != 16) throw new ArgumentException("A Matrix3d takes 16 elements.");
            e = (double[])elements.Clone();
        }

        public double this[int row, int column] => e == null ? 0.0 : e[row * 4 + column];

        public double[] ToArray() => e == null ? new double[16] : (double[])e.Clone();

        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        /// <summary>The affine matrix whose columns are the axes and origin of a coordinate system.</summary>
        private static Matrix3d FromAxes(Point3d o, Vector3d x, Vector3d y, Vector3d z) => new Matrix3d(new double[]
        {
            x.X, y.X, z.X, o.X,
            x.Y, y.Y, z.Y, o.Y,
            x.Z, y.Z, z.Z, o.Z,
            0, 0, 0, 1
        });

        public static Matrix3d Displacement(Vector3d displacement) => FromAxes(new Point3d(displacement.X, displacement.Y, displacement.Z), Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis);

        /// <summary>Turns space by angle (counter-clockwise looking down the axis) about the line through center.</summary>
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double x = u.X, y = u.Y, z = u.Z;
            var r = new Matrix3d(new double[]
            {
                t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0,
                t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0,
                t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0,
                0, 0, 0, 1
            });
            Vector3d cv = center.GetAsVector();
            return Displacement(cv) * r * Displacement(cv.Negate());
        }

        public static Matrix3d Scaling(double factor, Point3d basePoint)
        {
            Vector3d cv = basePoint.GetAsVector();
            var s = new Matrix3d(new double[] { factor, 0, 0, 0, 0, factor, 0, 0, 0, 0, factor, 0, 0, 0, 0, 1 });
            return Displacement(cv) * s * Displacement(cv.Negate());
        }

        /// <summary>Takes plane coordinates (U, V, normal) to world coordinates.</summary>
        public static Matrix3d PlaneToWorld(Plane plane) => FromAxes(plane.PointOnPlane, plane.UAxis, plane.VAxis, plane.Normal);
        public static Matrix3d PlaneToWorld(Vector3d normal) => PlaneToWorld(new Plane(Point3d.Origin, normal));
        public static Matrix3d WorldToPlane(Vector3d normal) => PlaneToWorld(normal).Inverse();

        /// <summary>Maps the first coordinate system onto the second.</summary>
        public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromXAxis, Vector3d fromYAxis, Vector3d fromZAxis,
            Point3d toOrigin, Vector3d toXAxis, Vector3d toYAxis, Vector3d toZAxis)
            => FromAxes(toOrigin, toXAxis, toYAxis, toZAxis) * FromAxes(fromOrigin, fromXAxis, fromYAxis, fromZAxis).Inverse();

        public CoordinateSystem3d CoordinateSystem3d => new CoordinateSystem3d(
            new Point3d(this[0, 3], this[1, 3], this[2, 3]),
            new Vector3d(this[0, 0], this[1, 0], this[2, 0]),
            new Vector3d(this[0, 1], this[1, 1], this[2, 1]));

        /// <summary>The inverse by Gauss-Jordan elimination; a singular matrix throws.</summary>
        public Matrix3d Inverse()
        {
            var a = ToArray();
            var inv = Identity.ToArray();
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++)
                    if (Math.Abs(a[r * 4 + col]) > Math.Abs(a[pivot * 4 + col])) pivot = r;
                if (Math.Abs(a[pivot * 4 + col]) < 1e-300) throw new Runtime.Exception(Runtime.ErrorStatus.NotInvertible);
                for (int c = 0; c < 4; c++)
                {
                    double t = a[col * 4 + c]; a[col * 4 + c] = a[pivot * 4 + c]; a[pivot * 4 + c] = t;
                    t = inv[col * 4 + c]; inv[col * 4 + c] = inv[pivot * 4 + c]; inv[pivot * 4 + c] = t;
                }
                double p = a[col * 4 + col];
                for (int c = 0; c < 4; c++) { a[col * 4 + c] /= p; inv[col * 4 + c] /= p; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == col) continue;
                    double f = a[r * 4 + col];
                    if (f == 0) continue;
                    for (int c = 0; c < 4; c++) { a[r * 4 + c] -= f * a[col * 4 + c]; inv[r * 4 + c] -= f * inv[col * 4 + c]; }
                }
            }
            return new Matrix3d(inv);
        }

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            var m = new double[16];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[r, k] * b[k, c];
                    m[r * 4 + c] = s;
                }
            return new Matrix3d(m);
        }

        public static Point3d operator *(Matrix3d m, Point3d p)
        {
            double x = m[0, 0] * p.X + m[0, 1] * p.Y + m[0, 2] * p.Z + m[0, 3];
            double y = m[1, 0] * p.X + m[1, 1] * p.Y + m[1, 2] * p.Z + m[1, 3];
            double z = m[2, 0] * p.X + m[2, 1] * p.Y + m[2, 2] * p.Z + m[2, 3];
            double w = m[3, 0] * p.X + m[3, 1] * p.Y + m[3, 2] * p.Z + m[3, 3];
            return w == 1 || w == 0 ? new Point3d(x, y, z) : new Point3d(x / w, y / w, z / w);
        }

        public static Vector3d operator *(Matrix3d m, Vector3d v) => new Vector3d(
            m[0, 0] * v.X + m[0, 1] * v.Y + m[0, 2] * v.Z,
            m[1, 0] * v.X + m[1, 1] * v.Y + m[1, 2] * v.Z,
            m[2, 0] * v.X + m[2, 1] * v.Y + m[2, 2] * v.Z);

        public bool Equals(Matrix3d m)
        {
            for (int i = 0; i < 16; i++)
                if (this[i / 4, i % 4] != m[i / 4, i % 4]) return false;
            return true;
        }

        public override bool Equals(object obj) => obj is Matrix3d m && Equals(m);
        public override int GetHashCode() { int h = 0; for (int i = 0; i < 16; i++) h = h * 31 + this[i / 4, i % 4].GetHashCode(); return h; }

        public override string ToString()
        {
            var rows = new string[4];
            for (int r = 0; r < 4; r++)
                rows[r] = string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", this[r, 0], this[r, 1], this[r, 2], this[r, 3]);
            return "(" + string.Join(",", rows) + ")";
        }
    }
}
