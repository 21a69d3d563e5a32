using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationTextSetter
    {
        internal static void SetTertiary(offElv point, string value) => point.txtElevation = value;
    }
}
