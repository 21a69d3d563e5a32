using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileStyleNameAccessor
    {
        internal static string Invoke(ProfileStyle style) => style.Name;
    }
}
