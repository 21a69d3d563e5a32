using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineListFactory
    {
        internal static List<Line> Call() => new List<Line>();
        internal static List<Line> CreateLineList() => new List<Line>();
    }
}
