using System;

namespace Singletons
{
    internal static class Talon
    {
        internal static int Next(Random random, int minValue, int maxValue) => random.Next(minValue, maxValue);
    }
}
