using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class AtlasTicksColorReader
    {
        internal static System.Drawing.Color GetTicksColor(DdAtlasVM atlasVM) => atlasVM.ticksColor;
    }
}
