using LanlaZa.ApplicationServices;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal static class StaticHolder0312
    {
        internal static void Call(TinManager_VM viewModel, Document document) => viewModel.Refresh(document);
        internal static void Refresh(TinManager_VM viewModel, Document document) => viewModel.Refresh(document);
    }
}
