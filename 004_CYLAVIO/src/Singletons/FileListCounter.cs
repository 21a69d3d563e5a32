using System.Collections.Generic;

namespace Singletons
{
    internal static class FileListCounter
    {
        internal static int Count<T>(List<T> list) => list.Count;
    }
}
