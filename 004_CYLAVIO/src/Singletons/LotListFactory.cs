using System.Collections.Generic;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class LotListFactory
    {
        internal static List<Lot> CreateList() => new List<Lot>();
    }
}
