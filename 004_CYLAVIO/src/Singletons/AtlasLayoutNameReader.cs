using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class AtlasLayoutNameReader
    {
        // The layout the atlas sheets are plotted with.
        internal static string GetValue(DdAtlasVM atlasVM) => atlasVM.selectedLayout;
    }
}
