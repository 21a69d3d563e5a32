using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHLabelLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.HLabelLayer;
        internal static string Invoke(ProfileStyle style) => style.HLabelLayer;
    }
}
