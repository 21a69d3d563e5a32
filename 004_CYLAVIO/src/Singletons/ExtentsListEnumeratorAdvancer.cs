using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ExtentsListEnumeratorAdvancer
    {
        internal static bool MoveNext(ref List<Extents3d>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
