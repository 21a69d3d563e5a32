using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlStyleListFactory
    {
        internal static List<kmlStyle> Create() => new List<kmlStyle>();
    }
}
