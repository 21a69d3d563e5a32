using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHAxisLabelFlagReader
    {
        internal static bool Invoke(ProfileStyle style) => style.HorizAxisLabel;
    }
}
