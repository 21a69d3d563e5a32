using System;

namespace Singletons
{
    internal static class SingletonHolder0797
    {
        internal static double Acos(double value) => Math.Acos(value);
    }
}
