using System;

namespace Singletons
{
    internal static class InstanceHolder06912
    {
        internal static double Compute(double value) => Math.Sqrt(value);
        internal static double Invoke(double value) => Math.Sqrt(value);
        internal static double Sqrt(double value) => Math.Sqrt(value);
    }
}
