using System.Collections.Generic;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class LotDistanceListFactory
    {
        internal static List<lotDist> CreateLotDistList() => new List<lotDist>();
    }
}
