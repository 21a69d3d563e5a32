using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointModelFactory
    {
        internal static kmlPoint CreateKmlPoint(double latitude, double longitude, double height, string name) => new kmlPoint(latitude, longitude, height, name);
    }
}
