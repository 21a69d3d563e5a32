using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationCodeSetter
    {
        internal static void SetCode(offElv point, string value) => point.code = value;
        internal static void c1a8c568b5b03345b26cc839fbae76844(offElv point, string value) => point.code = value;
    }
}
