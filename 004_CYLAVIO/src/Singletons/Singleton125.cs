namespace Singletons
{
    internal static class Singleton125
    {
        internal static bool AreEqual(object obj, object other) => obj == other;
        internal static bool CheckDocument(object obj, object other) => obj == other;
        internal static bool IsEqual(object obj, object other) => obj == other;
        internal static bool RunJig(object obj, object other) => obj == other;
    }
}
