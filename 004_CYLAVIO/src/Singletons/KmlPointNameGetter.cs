using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointNameGetter
    {
        internal static string GetName(kmlPoint point) => point.name;
    }
}
