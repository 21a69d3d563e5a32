using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class ContourOptionCheck
    {
        internal static bool Call(ImportDEM_VM viewModel) => viewModel.blnCreateContours;
    }
}
