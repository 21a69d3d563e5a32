using CYLAVIO.Models;
using System.Collections.Generic;

namespace Singletons
{
    internal static class CodePointEnumeratorReader
    {
        internal static uniqueCodePoint GetCurrent(ref List<uniqueCodePoint>.Enumerator enumerator) => enumerator.Current;
    }
}
