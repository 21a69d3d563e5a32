namespace Singletons
{
    internal static class EnumeratorCurrentObjectReader
    {
        internal static object GetCurrentSelectedObject(System.Collections.IEnumerator enumerator) => enumerator.Current;
    }
}
