namespace Singletons
{
    internal static class SingletonHolder05114
    {
        internal static object GetCurrentSelectedObject(System.Collections.IEnumerator enumerator) => enumerator.Current;
    }
}
