using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder06113
    {
        internal static int Count(Point3dCollection points) => points.Count;
        internal static int GetCount(Point3dCollection points) => points.Count;
    }
}
