using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class SingletonHolder12010
    {
        internal static List<ModelPoint> CreatePointList() => new List<ModelPoint>();
    }
}
