using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleNameReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.ProfileLineLayer;
        internal static string Invoke(ProfileStyle style) => style.ProfileLineLayer;
    }
}
