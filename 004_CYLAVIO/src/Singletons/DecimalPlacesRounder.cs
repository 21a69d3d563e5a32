using System;

namespace Singletons
{
    internal static class DecimalPlacesRounder
    {
        internal static double Call(double value, int digits) => Math.Round(value, digits);
        internal static double Invoke(double value, int digits) => Math.Round(value, digits);
        internal static double Round(double value, int digits) => Math.Round(value, digits);
    }
}
