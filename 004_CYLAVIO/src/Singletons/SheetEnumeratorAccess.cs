using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SheetEnumeratorAccess
    {
        internal static CartoAlignSheet GetCurrent(ref List<CartoAlignSheet>.Enumerator enumerator) => enumerator.Current;
    }
}
