using System;

namespace Singletons
{
    internal static class DoubleMaximumPicker
    {
        internal static double Max(double first, double second) => Math.Max(first, second);
    }
}
