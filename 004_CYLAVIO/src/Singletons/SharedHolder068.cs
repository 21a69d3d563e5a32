using System.Collections.Generic;

namespace Singletons
{
    internal static class SharedHolder068
    {
        internal static List<double> Create() => new List<double>();
        internal static List<double> CreateDoubleList() => new List<double>();
        internal static List<double> CreateList() => new List<double>();
    }
}
