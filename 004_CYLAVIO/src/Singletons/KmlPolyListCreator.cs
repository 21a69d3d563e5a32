using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPolyListCreator
    {
        internal static List<KMLPoly> CreateList() => new List<KMLPoly>();
    }
}
