using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder10219
    {
        internal static bool Project(LPROFILE profile, List<TriFace> faces) => profile.evaluateOffElevPairsFromTin(faces);
    }
}
