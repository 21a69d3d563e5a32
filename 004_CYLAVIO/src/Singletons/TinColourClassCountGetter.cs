using CYLAVIO;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class TinColourClassCountGetter
    {
        // the number of colour classes
        internal static int Call(TIN_Settings_VM viewModel) => viewModel.NrSteps;
        internal static int GetClassCount(TIN_Settings_VM viewModel) => viewModel.NrSteps;
        internal static int Invoke(TIN_Settings_VM viewModel) => viewModel.NrSteps;
    }
}
