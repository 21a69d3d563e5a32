using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class Mallow
    {
        internal static bool MoveNext(ref List<Geometry>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
