using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0976
    {
        internal static Vector3d GetNormal(CircularArc3d arc) => arc.Normal;
    }
}
