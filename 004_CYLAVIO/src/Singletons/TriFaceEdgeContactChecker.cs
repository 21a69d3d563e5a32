using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceEdgeContactChecker
    {
        // True when the point lies on one of the face's edges (in plan, ends included).
        internal static bool Touches(TriFace face, Point3d point) =>
            OnEdge(point, face.Vertex1, face.Vertex2) || OnEdge(point, face.Vertex2, face.Vertex3) || OnEdge(point, face.Vertex3, face.Vertex1);

        private static bool OnEdge(Point3d p, Point3d a, Point3d b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, px = p.X - a.X, py = p.Y - a.Y;
            if (System.Math.Abs(dx * py - dy * px) > 1.0E-9) return false;
            double dot = dx * px + dy * py;
            return dot >= 0.0 && dot <= dx * dx + dy * dy;
        }
    }
}
