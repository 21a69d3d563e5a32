namespace Singletons
{
    internal static class SingletonHolder09412
    {
        internal static bool Invoke(string value) => string.IsNullOrEmpty(value);
    }
}
