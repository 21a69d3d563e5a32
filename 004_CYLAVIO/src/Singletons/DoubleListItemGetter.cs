using System.Collections.Generic;

namespace Singletons
{
    internal static class DoubleListItemGetter
    {
        internal static double GetAt(List<double> list, int index) => list[index];
        internal static double GetItem(List<double> list, int index) => list[index];
    }
}
