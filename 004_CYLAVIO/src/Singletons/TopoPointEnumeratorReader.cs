using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;

namespace Singletons
{
    internal static class TopoPointEnumeratorReader
    {
        internal static topoPoint GetCurrent(ref List<topoPoint>.Enumerator enumerator) => enumerator.Current;
    }
}
