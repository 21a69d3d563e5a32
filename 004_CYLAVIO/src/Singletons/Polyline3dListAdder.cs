using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Polyline3dListAdder
    {
        internal static void Add(List<Polyline3d> polylines, Polyline3d polyline) => polylines.Add(polyline);
    }
}
