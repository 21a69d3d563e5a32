using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileVAxisHeaderTextReader
    {
        internal static string GetText(ProfileStyle style) => style.VerticalAxisHeader;
        internal static string Invoke(ProfileStyle style) => style.VerticalAxisHeader;
    }
}
