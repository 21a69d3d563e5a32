using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPolygonListFactory
    {
        internal static List<kmlPolygon> CreateList() => new List<kmlPolygon>();
    }
}
