using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileBorderLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.BorderLayer;
        internal static string Invoke(ProfileStyle style) => style.BorderLayer;
    }
}
