/*
 * Interpolates terrain height at a plan point from a triangle's three vertex heights, weighting
 * each by plan-area ratios, and releases a held COM object on disposal.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System;

namespace CYLAVIO.Models.Topography
{
    public partial class XSection : IDisposable
    {
        /// <summary>
        /// Uses only X and Y, giving the absolute plan area; Z is ignored.
        /// </summary>
        private static double TwiceTriangleArea(Point3d v1, Point3d v2, Point3d v3) => Math.Abs((v1.X * (v2.Y - v3.Y) + v2.X * (v3.Y - v1.Y) + v3.X * (v1.Y - v2.Y)) / 2.0);
        
        public double getZ(ElementTriangle tri, Point3d p)
        {
            Point3d A = new Point3d(tri.Vertices[0].X, tri.Vertices[0].Y, tri.Vertices[0].Z);
            Point3d B = new Point3d(tri.Vertices[1].X, tri.Vertices[1].Y, tri.Vertices[1].Z);
            Point3d C = new Point3d(tri.Vertices[2].X, tri.Vertices[2].Y, tri.Vertices[2].Z);

            double det = TwiceTriangleArea(A, B, C);
            // Zero plan area leaves no weights, so 0.0 is returned to avoid dividing by zero.
            if (det == 0)
            {
                return 0.0;
            }

            double det1 = TwiceTriangleArea(new Point3d(p.X, p.Y, 1), B, C);
            double det2 = TwiceTriangleArea(A, new Point3d(p.X, p.Y, 1), C);
            double det3 = TwiceTriangleArea(A, B, new Point3d(p.X, p.Y, 1));
            // Each weight is the opposite sub-triangle's area over the whole; p at A gives a=1,
            // b=c=0, returning A.Z.
            double a = det1 / det;
            double b = det2 / det;
            double c = det3 / det;
            return a * A.Z + b * B.Z + c * C.Z;
        }

        public void evaluateOffElevPairs(List<Face> faces)
        {
        }
        public void Dispose()
        {
            // Only a set ts is released.
            if (ts != null)
                Marshal.ReleaseComObject(ts);
        }
    }
}
