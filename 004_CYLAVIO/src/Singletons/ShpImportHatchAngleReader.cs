using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ShpImportHatchAngleReader
    {
        internal static double Get(Import_SHP_VM viewModel) => viewModel.HatchAngle;
    }
}
