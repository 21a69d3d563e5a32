using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapeImportPolylineTypeGetter
    {
        // which kind of polyline the lines are drawn as
        internal static string GetPolylineType(Import_SHP_VM viewModel) => viewModel.PolylineType;
    }
}
