using System;

namespace Singletons
{
    internal static class InstanceHolder0257
    {
        internal static double Invoke(double angle) => Math.Sin(angle);
        internal static double Sin(double angle) => Math.Sin(angle);
    }
}
