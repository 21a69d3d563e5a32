using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder0703
    {
        internal static bool Invoke(ProfileStyle style) => style.HorizAxisLabel;
    }
}
