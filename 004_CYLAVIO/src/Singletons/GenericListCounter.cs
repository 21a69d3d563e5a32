using System.Collections.Generic;

namespace Singletons
{
    internal static class GenericListCounter
    {
        internal static int Count<T>(List<T> list) => list.Count;
        internal static int GetCount<T>(List<T> list) => list.Count;
        internal static int c1a8c568b5b03345b26cc839fbae76844<T>(List<T> list) => list.Count;
    }
}
