using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleNameGetter
    {
        internal static string Invoke(ProfileStyle style) => style.Name;
        internal static string Read(ProfileStyle style) => style.Name;
    }
}
