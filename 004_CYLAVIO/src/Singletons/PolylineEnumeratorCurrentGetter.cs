using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineEnumeratorCurrentGetter
    {
        internal static Polyline GetCurrent(ref List<Polyline>.Enumerator enumerator) => enumerator.Current;
    }
}
