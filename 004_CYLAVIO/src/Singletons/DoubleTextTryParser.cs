namespace Singletons
{
    internal static class DoubleTextTryParser
    {
        internal static bool TryParse(string text, out double value) => double.TryParse(text, out value);
    }
}
