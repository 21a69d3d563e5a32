using Teigha.Geometry;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinCompareCenterPointReader
    {
        internal static Point3d GetInsertionPoint(CompareTIN_VM setting) => setting.CenterPoint;
    }
}
