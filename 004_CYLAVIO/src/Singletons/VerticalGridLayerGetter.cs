using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class VerticalGridLayerGetter
    {
        internal static string GetLayerName(ProfileStyle style) => style.VGRID_Layer;
        internal static string Invoke(ProfileStyle style) => style.VGRID_Layer;
    }
}
