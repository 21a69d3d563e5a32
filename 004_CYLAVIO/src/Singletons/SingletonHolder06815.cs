using System;

namespace Singletons
{
    internal static class SingletonHolder06815
    {
        internal static string FormatMessage(object value) => Convert.ToString(value);
    }
}
