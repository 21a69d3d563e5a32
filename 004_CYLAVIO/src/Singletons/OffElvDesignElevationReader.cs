using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvDesignElevationReader
    {
        // the point's defined (design) elevation
        internal static double Invoke(offElv point) => point.designC;
        internal static double GetDesignElevation(offElv point) => point.designC;
    }
}
