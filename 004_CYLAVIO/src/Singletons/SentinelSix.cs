using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SentinelSix
    {
        internal static void CalculateSection(XSection section, List<TriFace> faces) => section.evaluateOffElevPairsFromTinNew(faces);
    }
}
