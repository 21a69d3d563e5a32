namespace Singletons
{
    internal static class PlainIntegerParser
    {
        internal static int Parse(string value) => int.Parse(value);
        internal static int ParseInt(string value) => int.Parse(value);
    }
}
