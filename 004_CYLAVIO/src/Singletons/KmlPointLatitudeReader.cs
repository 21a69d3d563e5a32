using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointLatitudeReader
    {
        internal static double GetLatitude(kmlPoint point) => point.Latitude;
    }
}
