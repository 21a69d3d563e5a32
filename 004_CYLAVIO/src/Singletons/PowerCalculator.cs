using System;

namespace Singletons
{
    internal static class PowerCalculator
    {
        internal static double Invoke(double value, double power) => Math.Pow(value, power);
        internal static double Pow(double value, double power) => Math.Pow(value, power);
    }
}
