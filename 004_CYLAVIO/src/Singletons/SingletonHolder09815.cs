using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class SingletonHolder09815
    {
        internal static List<KMLPoly> CreateList() => new List<KMLPoly>();
    }
}
