using System.Collections;

namespace Singletons
{
    internal static class InstanceHolder12412
    {
        internal static bool MoveNext(IEnumerator enumerator) => enumerator.MoveNext();
    }
}
