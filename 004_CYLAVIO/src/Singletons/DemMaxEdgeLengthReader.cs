using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class DemMaxEdgeLengthReader
    {
        internal static double Call(ImportDEM_VM viewModel) => viewModel.MaxEdgeLength;
    }
}
