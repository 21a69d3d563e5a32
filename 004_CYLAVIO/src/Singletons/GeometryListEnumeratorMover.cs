using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class GeometryListEnumeratorMover
    {
        internal static bool MoveNext(ref List<Geometry>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
