using System;

namespace Singletons
{
    internal static class Atan2Calculator
    {
        internal static double Atan2(double y, double x) => Math.Atan2(y, x);
        internal static double Invoke(double y, double x) => Math.Atan2(y, x);
    }
}
