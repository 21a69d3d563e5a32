using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder1028
    {
        internal static int Add(DBObjectCollection collection, DBObject obj) => collection.Add(obj);
    }
}
