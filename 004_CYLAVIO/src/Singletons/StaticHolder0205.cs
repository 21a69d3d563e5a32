using CYLAVIO.Settings;

namespace Singletons
{
    internal static class StaticHolder0205
    {
        internal static void SetBlockLayer(string layer) => brivobex_userSettings.local.BlockLayer = layer;
    }
}
