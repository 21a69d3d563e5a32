using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class PointListCount
    {
        internal static int GetCount(List<topoPoint> points) => points.Count;
    }
}
