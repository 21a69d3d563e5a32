using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationTextSetter
    {
        internal static void SetElevationText(offElv point, string value) => point.txtElevation = value;
    }
}
