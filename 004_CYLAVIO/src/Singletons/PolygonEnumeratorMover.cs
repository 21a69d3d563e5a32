using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class PolygonEnumeratorMover
    {
        internal static bool MoveNext(ref List<Polygon>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
