using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileHGridLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.HGRID_Layer;
        internal static string Invoke(ProfileStyle style) => style.HGRID_Layer;
    }
}
