using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class InstanceHolder00311
    {
        internal static System.Drawing.Color GetTicksColor(DdAtlasVM atlasVM) => atlasVM.ticksColor;
    }
}
