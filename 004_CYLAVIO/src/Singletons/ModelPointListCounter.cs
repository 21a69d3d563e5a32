using System.Collections.Generic;

namespace Singletons
{
    internal static class ModelPointListCounter
    {
        internal static int Get<T>(List<T> list) => list.Count;
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
