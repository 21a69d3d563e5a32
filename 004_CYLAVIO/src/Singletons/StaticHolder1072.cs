namespace Singletons
{
    internal static class StaticHolder1072
    {
        internal static bool TryParse(string text, ref int value) => int.TryParse(text, out value);
    }
}
