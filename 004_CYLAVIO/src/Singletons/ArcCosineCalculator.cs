using System;

namespace Singletons
{
    internal static class ArcCosineCalculator
    {
        internal static double Acos(double value) => Math.Acos(value);
    }
}
