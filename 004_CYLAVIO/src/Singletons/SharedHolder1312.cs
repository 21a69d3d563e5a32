using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class SharedHolder1312
    {
        internal static double Call(ImportDEM_VM viewModel) => viewModel.MinEdgeLength;
    }
}
