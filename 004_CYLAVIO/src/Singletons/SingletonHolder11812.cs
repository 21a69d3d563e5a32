namespace Singletons
{
    internal static class SingletonHolder11812
    {
        internal static string CreateString(object first, object second) => string.Concat(first, second);
        internal static string Invoke(object first, object second) => string.Concat(first, second);
    }
}
