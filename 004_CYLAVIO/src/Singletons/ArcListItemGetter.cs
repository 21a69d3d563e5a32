using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ArcListItemGetter
    {
        internal static Arc GetItem(List<Arc> arcs, int index) => arcs[index];
    }
}
