namespace Singletons
{
    internal static class Talon
    {
        internal static int Next(System.Random random, int minValue, int maxValue) => random.Next(minValue, maxValue);
    }
}
