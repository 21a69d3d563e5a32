namespace Singletons
{
    internal static class ObjectReferenceComparer
    {
        internal static bool AreEqual(object obj, object other) => obj == other;
        internal static bool IsEqual(object obj, object other) => obj == other;
    }
}
