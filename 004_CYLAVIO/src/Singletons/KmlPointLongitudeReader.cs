using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointLongitudeReader
    {
        internal static double GetLongitude(kmlPoint point) => point.Longitude;
    }
}
