using CYLAVIO.Models;
using System.Collections.Generic;

namespace Singletons
{
    internal static class Holder046
    {
        internal static uniqueCodePoint GetCurrent(ref List<uniqueCodePoint>.Enumerator enumerator) => enumerator.Current;
    }
}
