using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder05810
    {
        internal static void SetElevationTolerance(XSection section, double value) => section.designC = value;
    }
}
