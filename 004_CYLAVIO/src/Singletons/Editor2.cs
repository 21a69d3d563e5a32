using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Editor2
    {
        internal static DBText GetCurrent(ref List<DBText>.Enumerator enumerator) => enumerator.Current;
    }
}
