using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileElevationLabelLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.ElevationLabel_Layer;
        internal static string Invoke(ProfileStyle style) => style.ElevationLabel_Layer;
    }
}
