using System.Collections.Generic;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class StaticHolder0514
    {
        internal static List<lotDist> CreateLotDistList() => new List<lotDist>();
    }
}
