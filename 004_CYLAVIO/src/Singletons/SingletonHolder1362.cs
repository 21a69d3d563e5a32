namespace Singletons
{
    internal static class SingletonHolder1362
    {
        internal static bool IsEqual(string value, string other) => string.Equals(value, other);
    }
}
