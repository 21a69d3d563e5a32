using System.Collections.Generic;

namespace Singletons
{
    internal static class StaticHolder0253
    {
        internal static List<T>.Enumerator GetLevelEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
