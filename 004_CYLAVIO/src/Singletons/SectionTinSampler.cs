using System.Collections.Generic;
using CYLAVIO.Models;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionTinSampler
    {
        internal static void CalculateSection(XSection section, List<ElementTriangle> triangles) => section.evaluateOffElevPairsFromTinNew(triangles);
    }
}
