using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder1207
    {
        internal static string GetLayerName(ProfileStyle style) => style.IntDistLabelLayer;
        internal static string Invoke(ProfileStyle style) => style.IntDistLabelLayer;
    }
}
