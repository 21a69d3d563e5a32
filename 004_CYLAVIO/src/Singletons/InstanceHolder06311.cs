using System.Collections.Generic;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class InstanceHolder06311
    {
        internal static List<pEdge> GetEdges(Polyline polyline) => polyline.getAllLotEdges();
    }
}
