using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Onyx2
    {
        internal static double GetMeanElevation(Triangle2 triangle) => triangle.meanZ;
    }
}
