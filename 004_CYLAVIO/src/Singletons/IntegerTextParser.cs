namespace Singletons
{
    internal static class IntegerTextParser
    {
        internal static bool TryParse(string text, ref int value) => int.TryParse(text, out value);
    }
}
