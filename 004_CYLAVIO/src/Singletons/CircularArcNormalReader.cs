using Teigha.Geometry;

namespace Singletons
{
    internal static class CircularArcNormalReader
    {
        internal static Vector3d GetNormal(CircularArc3d arc) => arc.Normal;
    }
}
