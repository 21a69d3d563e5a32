using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineListCounter
    {
        internal static int GetCount(List<Polyline> list) => list.Count;
    }
}
