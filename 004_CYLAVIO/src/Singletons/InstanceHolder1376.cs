using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder1376
    {
        internal static void SetTarget(ViewTableRecord view, Point3d target) => view.Target = target;
    }
}
