using Teigha.DatabaseServices;
using System.Collections;

namespace Singletons
{
    internal static class Sentinel108
    {
        internal static ObjectId GetCurrent(IEnumerator enumerator) => (ObjectId)enumerator.Current;
    }
}
