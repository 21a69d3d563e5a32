using Teigha.Geometry;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class ProfileModifyStartPointGetter
    {
        internal static Point3d GetStartPoint(Profile_Modify_VM viewModel) => viewModel.StartPoint;
    }
}
