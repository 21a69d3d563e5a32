using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpHatchAngleReader
    {
        internal static double Get(Import_SHP_VM viewModel) => viewModel.HatchAngle;
    }
}
