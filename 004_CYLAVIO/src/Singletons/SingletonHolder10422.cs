using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder10422
    {
        internal static ObjectId GetSpaceId(Database database) => SymbolUtilityServices.GetBlockModelSpaceId(database);
    }
}
