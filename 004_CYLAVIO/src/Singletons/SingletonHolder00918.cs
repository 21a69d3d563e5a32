using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder00918
    {
        internal static int GetCount(List<Polyline> list) => list.Count;
    }
}
