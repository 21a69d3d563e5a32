using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class SharedHolder0202
    {
        internal static double GetX(kmlPoint point) => point.Latitude;
    }
}
