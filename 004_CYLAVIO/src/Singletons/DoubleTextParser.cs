namespace Singletons
{
    internal static class DoubleTextParser
    {
        internal static double ParseDouble(string text) => double.Parse(text);
    }
}
