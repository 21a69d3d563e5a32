namespace Singletons
{
    internal static class StringEqualityChecker
    {
        internal static bool IsEqual(string value, string other) => string.Equals(value, other);
    }
}
