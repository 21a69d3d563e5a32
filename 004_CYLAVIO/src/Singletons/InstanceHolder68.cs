using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class InstanceHolder68
    {
        internal static double GetY(kmlPoint point) => point.Longitude;
    }
}
