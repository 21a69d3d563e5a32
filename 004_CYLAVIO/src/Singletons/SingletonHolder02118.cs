using System;

namespace Singletons
{
    internal static class SingletonHolder02118
    {
        internal static double ToDouble2(object value) => Convert.ToDouble(value);
    }
}
