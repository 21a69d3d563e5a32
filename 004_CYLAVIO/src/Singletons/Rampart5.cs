using System.Collections.Generic;

namespace Singletons
{
    internal static class Rampart5
    {
        internal static bool MoveNext(ref List<string>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
