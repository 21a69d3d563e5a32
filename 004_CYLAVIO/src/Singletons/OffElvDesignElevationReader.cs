using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class OffElvDesignElevationReader
    {
        // the point's defined (design) elevation
        internal static double Invoke(offElv point) => point.designC;
        internal static double c1a8c568b5b03345b26cc839fbae76844(offElv point) => point.designC;
    }
}
