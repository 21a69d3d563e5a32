using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileIntDistLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.IntDistLabelLayer;
        internal static string Invoke(ProfileStyle style) => style.IntDistLabelLayer;
    }
}
