using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineListFactory
    {
        internal static List<Polyline> CreateList() => new List<Polyline>();
        internal static List<Polyline> CreatePolylineList() => new List<Polyline>();
    }
}
