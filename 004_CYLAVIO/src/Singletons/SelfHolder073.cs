using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SelfHolder073
    {
        internal static bool MoveNext(ref List<Extents3d>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
