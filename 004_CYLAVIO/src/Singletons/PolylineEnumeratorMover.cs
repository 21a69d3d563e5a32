using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineEnumeratorMover
    {
        internal static bool MoveNext(ref List<Polyline>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
