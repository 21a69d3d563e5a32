namespace Singletons
{
    internal static class SingletonHolder0448
    {
        internal static char[] ToSeparators(string separators) => separators.ToCharArray();
    }
}
