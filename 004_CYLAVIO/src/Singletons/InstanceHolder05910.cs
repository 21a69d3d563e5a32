using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class InstanceHolder05910
    {
        internal static double GetValue(DdAtlasVM atlasVM) => atlasVM.mapScale;
    }
}
