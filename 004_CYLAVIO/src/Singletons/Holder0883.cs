using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class Holder0883
    {
        internal static List<kmlPoint> CreateKmlPointList() => new List<kmlPoint>();
    }
}
