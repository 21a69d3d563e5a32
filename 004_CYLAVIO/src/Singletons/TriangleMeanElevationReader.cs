using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriangleMeanElevationReader
    {
        internal static double GetMeanElevation(Triangle2 triangle) => triangle.meanZ;
    }
}
