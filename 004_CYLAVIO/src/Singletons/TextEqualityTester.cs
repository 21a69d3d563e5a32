namespace Singletons
{
    internal static class TextEqualityTester
    {
        internal static bool AreEqual(string a, string b) => a == b;
    }
}
