using System;

namespace Singletons
{
    internal static class InstanceHolder324
    {
        internal static double Combine(double first, double second) => Math.Max(first, second);
        internal static double Max(double first, double second) => Math.Max(first, second);
    }
}
