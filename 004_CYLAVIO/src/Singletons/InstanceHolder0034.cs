using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class InstanceHolder0034
    {
        internal static System.Drawing.Color GetSheetsColor(DdAtlasVM atlasVM) => atlasVM.sheetsColor;
    }
}
