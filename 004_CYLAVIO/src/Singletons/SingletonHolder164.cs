using System;

namespace Singletons
{
    internal static class SingletonHolder164
    {
        internal static double Invoke(double ratio) => Math.Atan(ratio);
    }
}
