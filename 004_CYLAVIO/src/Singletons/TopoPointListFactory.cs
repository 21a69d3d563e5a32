using System.Collections.Generic;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class TopoPointListFactory
    {
        internal static List<topoPoint> CreatePointList() => new List<topoPoint>();
    }
}
