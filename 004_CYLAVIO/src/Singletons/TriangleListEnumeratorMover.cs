using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriangleListEnumeratorMover
    {
        internal static bool MoveNext(ref List<Triangle2>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
