using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class DdAtlasNameGetter
    {
        internal static string GetName(DdAtlasVM viewModel) => viewModel.Name;
    }
}
