using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class ObjectIdEnumeratorCurrentReader
    {
        internal static ObjectId GetCurrent(IEnumerator enumerator) => (ObjectId)enumerator.Current;
    }
}
