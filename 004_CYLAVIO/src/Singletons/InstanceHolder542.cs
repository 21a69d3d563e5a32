using Teigha.Geometry;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class InstanceHolder542
    {
        internal static Point3d GetInsertionPoint(CompareTIN_VM setting) => setting.CenterPoint;
    }
}
