using System;

namespace Singletons
{
    internal static class Clock
    {
        internal static DateTime GetNow() => DateTime.Now;
        internal static DateTime Now() => DateTime.Now;
    }
}
