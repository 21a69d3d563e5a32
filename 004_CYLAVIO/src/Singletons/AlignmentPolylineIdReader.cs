using Teigha.DatabaseServices;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class AlignmentPolylineIdReader
    {
        internal static ObjectId GetPolylineId(DdAlignVM viewModel) => viewModel.PolylineId;
    }
}
