using System.Collections.Generic;

namespace Singletons
{
    internal static class ProfilePointEnumeratorFactory
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
