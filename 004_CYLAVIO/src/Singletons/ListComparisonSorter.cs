using System.Collections.Generic;

namespace Singletons
{
    internal static class ListComparisonSorter
    {
        internal static void SortPoints<T>(List<T> points, System.Comparison<T> comparison) => points.Sort(comparison);
    }
}
