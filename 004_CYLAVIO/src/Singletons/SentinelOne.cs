using System.Collections.Generic;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class SentinelOne
    {
        internal static List<Lot> CreateList() => new List<Lot>();
    }
}
