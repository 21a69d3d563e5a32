using System;

namespace Singletons
{
    internal static class ObjectToDoubleConverter
    {
        internal static double ToDouble2(object value) => Convert.ToDouble(value);
    }
}
