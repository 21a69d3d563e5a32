using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class SharedHolder138
    {
        internal static string GetName(kmlPoint point) => point.name;
    }
}
