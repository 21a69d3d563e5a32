using System;
using System.Globalization;

namespace Singletons
{
    internal static class InvariantDoubleParser
    {
        internal static double Invoke(string value) => Convert.ToDouble(value, CultureInfo.InvariantCulture);
    }
}
