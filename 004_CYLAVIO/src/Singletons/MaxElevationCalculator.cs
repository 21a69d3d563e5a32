using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class MaxElevationCalculator
    {
        internal static double Calculate(List<TriFace> faces) => faces.Max(face => face.maxZ);
        internal static double Compute(List<TriFace> faces) => faces.Max(face => face.maxZ);
        internal static double GetMaxElevation(List<TriFace> faces) => faces.Max(face => face.maxZ);
    }
}
