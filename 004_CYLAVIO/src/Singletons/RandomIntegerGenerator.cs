namespace Singletons
{
    internal static class RandomIntegerGenerator
    {
        internal static int Next(System.Random random, int minValue, int maxValue) => random.Next(minValue, maxValue);
    }
}
