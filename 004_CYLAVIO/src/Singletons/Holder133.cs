using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder133
    {
        internal static Arc GetItem(List<Arc> arcs, int index) => arcs[index];
    }
}
