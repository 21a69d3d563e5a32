using CYLAVIO.Models.Topography;
using CYLAVIO.Enums;

namespace Singletons
{
    internal static class InstanceHolder10715
    {
        internal static VGridStyle Invoke(ProfileStyle style) => style.VGRID_Style;
    }
}
