using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointNameSetter
    {
        internal static void SetName(kmlPoint point, string name) => point.name = name;
    }
}
