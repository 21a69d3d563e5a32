using System;

namespace Singletons
{
    internal static class FloorRounder
    {
        internal static double Floor(double value) => Math.Floor(value);
        internal static double Invoke(double value) => Math.Floor(value);
    }
}
