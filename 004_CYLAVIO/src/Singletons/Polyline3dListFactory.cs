using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Polyline3dListFactory
    {
        internal static List<Polyline3d> CreatePolyline3dList() => new List<Polyline3d>();
    }
}
