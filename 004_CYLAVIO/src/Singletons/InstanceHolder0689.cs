using System.Collections;

namespace Singletons
{
    internal static class InstanceHolder0689
    {
        internal static bool MoveNext(IEnumerator enumerator) => enumerator.MoveNext();
    }
}
