using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbPointListFactory
    {
        internal static List<DBPoint> CreatePointList() => new List<DBPoint>();
    }
}
