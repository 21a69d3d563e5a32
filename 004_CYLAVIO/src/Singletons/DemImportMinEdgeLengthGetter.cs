using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class DemImportMinEdgeLengthGetter
    {
        internal static double Call(ImportDEM_VM viewModel) => viewModel.MinEdgeLength;
    }
}
