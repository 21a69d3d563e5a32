using System.Collections.Generic;

namespace Singletons
{
    internal static class DoubleValueListCreator
    {
        internal static List<double> Create() => new List<double>();
        internal static List<double> CreateDoubleList() => new List<double>();
        internal static List<double> CreateList() => new List<double>();
    }
}
