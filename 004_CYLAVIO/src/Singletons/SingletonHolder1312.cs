using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder1312
    {
        internal static List<topoPoint> CreatePointList() => new List<topoPoint>();
    }
}
