namespace Singletons
{
    internal static class SingletonHolder09618
    {
        internal static int Parse(string value) => int.Parse(value);
        internal static int ParseInt(string value) => int.Parse(value);
    }
}
