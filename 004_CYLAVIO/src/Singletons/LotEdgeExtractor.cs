using System.Collections.Generic;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class LotEdgeExtractor
    {
        internal static List<pEdge> GetEdges(Polyline polyline) => polyline.getAllLotEdges();
    }
}
