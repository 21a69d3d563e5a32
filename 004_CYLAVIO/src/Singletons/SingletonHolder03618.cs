using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder03618
    {
        internal static int GetCount(DBObjectCollection collection) => collection.Count;
    }
}
