using System.Collections.Generic;

namespace Singletons
{
    internal static class DatumPointListCounter
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
