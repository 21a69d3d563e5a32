using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class ProfileChainageLabelLayerReader
    {
        internal static string GetLayerName(ProfileStyle style) => style.RDLabel_Layer;
        internal static string Invoke(ProfileStyle style) => style.RDLabel_Layer;
    }
}
