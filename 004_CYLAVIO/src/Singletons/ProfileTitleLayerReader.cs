using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileTitleLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.TitleLayer;
        internal static string Invoke(ProfileStyle style) => style.TitleLayer;
    }
}
