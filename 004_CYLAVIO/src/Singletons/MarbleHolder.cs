using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class MarbleHolder
    {
        internal static string GetLayerName(ProfileStyle style) => style.HLabelLayer;
        internal static string Invoke(ProfileStyle style) => style.HLabelLayer;
    }
}
