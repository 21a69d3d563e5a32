using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVLabelLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.VLabelLayer;
        internal static string Invoke(ProfileStyle style) => style.VLabelLayer;
    }
}
