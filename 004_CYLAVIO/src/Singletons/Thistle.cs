using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Thistle
    {
        internal static void SetTertiary(offElv point, string value) => point.txtElevation = value;
    }
}
