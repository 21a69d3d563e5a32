using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class ModelPointEnumeratorMover
    {
        internal static bool MoveNext(ref List<ModelPoint>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
