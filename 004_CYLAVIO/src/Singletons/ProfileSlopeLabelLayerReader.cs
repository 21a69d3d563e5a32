using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileSlopeLabelLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.SlopeLabel_Layer;
        internal static string Invoke(ProfileStyle style) => style.SlopeLabel_Layer;
    }
}
