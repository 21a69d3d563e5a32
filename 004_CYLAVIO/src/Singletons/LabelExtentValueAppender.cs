using System.Collections.Generic;

namespace Singletons
{
    internal static class LabelExtentValueAppender
    {
        internal static void Add(List<double> list, double value) => list.Add(value);
        internal static void AddLevel(List<double> list, double value) => list.Add(value);
    }
}
