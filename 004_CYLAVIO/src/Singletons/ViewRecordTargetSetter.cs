using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewRecordTargetSetter
    {
        internal static void SetTarget(ViewTableRecord view, Point3d target) => view.Target = target;
    }
}
