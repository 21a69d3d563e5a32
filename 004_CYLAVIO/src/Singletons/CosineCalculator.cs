using System;

namespace Singletons
{
    internal static class CosineCalculator
    {
        internal static double Cos(double angle) => Math.Cos(angle);
        internal static double Invoke(double angle) => Math.Cos(angle);
    }
}
