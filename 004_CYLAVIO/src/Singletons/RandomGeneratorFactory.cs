using System;

namespace Singletons
{
    internal static class RandomGeneratorFactory
    {
        internal static Random CreateRandom() => new Random();
    }
}
