using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder06115
    {
        internal static DBObject GetItem(DBObjectCollection collection, int index) => collection[index];
    }
}
