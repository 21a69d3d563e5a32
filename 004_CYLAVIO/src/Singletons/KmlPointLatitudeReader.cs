using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointLatitudeReader
    {
        internal static double GetX(kmlPoint point) => point.Latitude;
    }
}
