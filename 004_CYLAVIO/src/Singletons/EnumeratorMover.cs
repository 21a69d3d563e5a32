using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EnumeratorMover
    {
        internal static bool MoveNext(ref List<DBText>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
