using System.Collections.Generic;

namespace Singletons
{
    internal static class SectionLineEnumeratorFactory
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
        internal static List<T>.Enumerator c1a8c568b5b03345b26cc839fbae76844<T>(List<T> list) => list.GetEnumerator();
    }
}
