using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class AtlasMapScaleReader
    {
        internal static double GetValue(DdAtlasVM atlasVM) => atlasVM.mapScale;
    }
}
