using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CrossSectionTinSampler
    {
        internal static void CalculateSection(XSection section, List<TriFace> faces) => section.evaluateOffElevPairsFromTinNew(faces);
    }
}
