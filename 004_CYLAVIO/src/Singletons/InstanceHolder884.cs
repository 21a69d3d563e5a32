using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder884
    {
        internal static void SetPrimary(offElv point, string value) => point.code = value;
    }
}
