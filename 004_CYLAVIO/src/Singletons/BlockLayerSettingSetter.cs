using CYLAVIO.Settings;

namespace Singletons
{
    internal static class BlockLayerSettingSetter
    {
        internal static void SetBlockLayer(string layer) => brivobex_userSettings.local.BlockLayer = layer;
    }
}
