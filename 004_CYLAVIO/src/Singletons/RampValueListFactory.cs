using System.Collections.Generic;

namespace Singletons
{
    internal static class RampValueListFactory
    {
        internal static List<double> CreateList(int capacity) => new List<double>(capacity);
    }
}
