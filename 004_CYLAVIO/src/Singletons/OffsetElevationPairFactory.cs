using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffsetElevationPairFactory
    {
        internal static offElv CreateOffElv(double offset, double elevation) => new offElv(offset, elevation);
    }
}
