using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class SingletonHolder1165
    {
        internal static double Invoke(RemovePointsTin_VM viewModel) => viewModel.MaxElevation;
    }
}
