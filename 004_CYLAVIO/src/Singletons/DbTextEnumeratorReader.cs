using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextEnumeratorReader
    {
        internal static DBText GetCurrent(ref List<DBText>.Enumerator enumerator) => enumerator.Current;
    }
}
