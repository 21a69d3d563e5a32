using System;

namespace Singletons
{
    internal static class InstanceHolder04
    {
        internal static Random CreateRandom() => new Random();
    }
}
