using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class StateHolder65
    {
        internal static kmlPolygon ParsePolygon(string coordinates) => new kmlPolygon(coordinates);
    }
}
