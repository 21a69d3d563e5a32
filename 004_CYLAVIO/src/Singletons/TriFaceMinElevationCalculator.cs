using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class TriFaceMinElevationCalculator
    {
        internal static double Calculate(List<TriFace> faces) => faces.getMinZ();
        internal static double Compute(List<TriFace> faces) => faces.getMinZ();
        internal static double GetMinElevation(List<TriFace> faces) => faces.getMinZ();
        internal static double GetMinZ(List<TriFace> faces) => faces.getMinZ();
    }
}
