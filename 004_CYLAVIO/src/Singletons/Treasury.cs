using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Treasury
    {
        internal static string Invoke(ProfileStyle style) => style.Name;
    }
}
