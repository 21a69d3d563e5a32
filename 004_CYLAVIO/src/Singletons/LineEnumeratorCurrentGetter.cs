using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineEnumeratorCurrentGetter
    {
        internal static Line GetCurrent(ref List<Line>.Enumerator enumerator) => enumerator.Current;
    }
}
