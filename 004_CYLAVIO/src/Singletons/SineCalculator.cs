using System;

namespace Singletons
{
    internal static class SineCalculator
    {
        internal static double Invoke(double angle) => Math.Sin(angle);
        internal static double Sin(double angle) => Math.Sin(angle);
    }
}
