using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class AtlasSheetsColorReader
    {
        internal static System.Drawing.Color GetSheetsColor(DdAtlasVM atlasVM) => atlasVM.sheetsColor;
    }
}
