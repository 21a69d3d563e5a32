using System;

namespace Singletons
{
    internal static class ArcTangentCalculator
    {
        internal static double Invoke(double ratio) => Math.Atan(ratio);
    }
}
