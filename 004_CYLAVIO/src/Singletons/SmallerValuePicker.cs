using System;

namespace Singletons
{
    internal static class SmallerValuePicker
    {
        internal static double Combine(double value, double other) => Math.Min(value, other);
        internal static double Min(double value, double other) => Math.Min(value, other);
    }
}
