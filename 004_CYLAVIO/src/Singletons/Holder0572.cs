using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class Holder0572
    {
        internal static bool MoveNext(ref List<ModelPoint>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
