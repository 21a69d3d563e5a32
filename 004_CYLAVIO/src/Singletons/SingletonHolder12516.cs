using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder12516
    {
        // the point's defined (design) elevation
        internal static double Invoke(offElv point) => point.designC;
    }
}
