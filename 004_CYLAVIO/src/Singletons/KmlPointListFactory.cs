using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointListFactory
    {
        internal static List<kmlPoint> CreateKmlPointList() => new List<kmlPoint>();
    }
}
