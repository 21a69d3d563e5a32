using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1309
    {
        internal static List<DBPoint> CreatePointList() => new List<DBPoint>();
    }
}
