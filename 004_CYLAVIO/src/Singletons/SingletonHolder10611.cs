using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder10611
    {
        internal static DBDictionary CreateDictionary() => new DBDictionary();
    }
}
