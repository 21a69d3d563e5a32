using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class Daisy
    {
        internal static Geometry GetCurrent(ref List<Geometry>.Enumerator enumerator) => enumerator.Current;
    }
}
