namespace Singletons
{
    internal static class NullChecker
    {
        internal static bool AreNotEqual(object a, object b) => a != b;
        internal static bool NotEquals(object a, object b) => a != b;
    }
}
