using System.Collections.Generic;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StateHolder95
    {
        internal static double Calculate(List<TriFace> faces) => TriFace.getMinZ(faces);
        internal static double Compute(List<TriFace> faces) => TriFace.getMinZ(faces);
        internal static double GetMinElevation(List<TriFace> faces) => TriFace.getMinZ(faces);
        internal static double GetMinZ(List<TriFace> faces) => TriFace.getMinZ(faces);
    }
}
