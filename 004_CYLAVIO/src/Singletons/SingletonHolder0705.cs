using System;
using System.Globalization;

namespace Singletons
{
    internal static class SingletonHolder0705
    {
        internal static double Invoke(string value) => Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }
}
