using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointLongitudeReader
    {
        internal static double GetY(kmlPoint point) => point.Longitude;
    }
}
