using System;

namespace Singletons
{
    internal static class SingletonHolder243
    {
        internal static double Cos(double angle) => Math.Cos(angle);
        internal static double Invoke(double angle) => Math.Cos(angle);
    }
}
