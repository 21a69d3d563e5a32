namespace Singletons
{
    internal static class Galangal
    {
        internal static bool AreEqual(string a, string b) => a == b;
    }
}
