using System.Collections.Generic;

namespace Singletons
{
    internal static class TinStatisticsPresenter
    {
        // Shows the statistics of the surface's triangles.
        internal static void Show(List<NetTopologySuite.Triangulate.Tri.Tri> triangles) => CYLAVIO.Helpers.TinStatistics.Show(triangles);
    }
}
