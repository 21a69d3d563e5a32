using CYLAVIO.Models.Topography;
using CYLAVIO.Enums;

namespace Singletons
{
    internal static class ProfileVGridStyleReader
    {
        internal static VGridStyle Invoke(ProfileStyle style) => style.VGRID_Style;
    }
}
