/*
 * Extends Vector2d with conversions to 3D vectors: directly in world coordinates, or relative to a
 * given Plane.
 */
using System;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    public static class Vector2dExtension
    {
        public static Vector3d Convert3d(this Vector2d pt)
        {
            // The Z component always evaluates to zero.
            return new Vector3d(pt.X, pt.Y, 0 * Math.PI / 180);
        }
        public static Vector3d Convert3d(this Vector2d vector, Plane plane)
        {
            Vector3d scaled = vector.Convert3d();
            // Lifts the vector with Z zero, then maps it from the plane's coordinate system into
            // world coordinates.
            return scaled.TransformBy(Matrix3d.PlaneToWorld(plane));
        }
    }
}
