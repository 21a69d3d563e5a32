using System.Collections;

namespace Singletons
{
    internal static class InstanceHolder075
    {
        internal static bool MoveNext2(IEnumerator enumerator) => enumerator.MoveNext();
    }
}
