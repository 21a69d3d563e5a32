using System;

namespace Singletons
{
    internal static class SquareRootCalculator
    {
        internal static double Compute(double value) => Math.Sqrt(value);
        internal static double Invoke(double value) => Math.Sqrt(value);
        internal static double Sqrt(double value) => Math.Sqrt(value);
    }
}
