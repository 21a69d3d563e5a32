using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class LongProfileTinSampler
    {
        internal static bool Project(LPROFILE profile, List<TriFace> faces) => profile.evaluateOffElevPairsFromTin(faces);
    }
}
