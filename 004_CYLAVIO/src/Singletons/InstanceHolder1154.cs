using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class InstanceHolder1154
    {
        internal static List<kmlPolygon> CreateList() => new List<kmlPolygon>();
    }
}
