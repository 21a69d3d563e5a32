using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationCodeSetter
    {
        internal static void SetCode(offElv point, string value) => point.code = value;
    }
}
