namespace Singletons
{
    internal static class EmptyTextChecker
    {
        internal static bool Invoke(string value) => string.IsNullOrEmpty(value);
    }
}
