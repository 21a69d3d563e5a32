using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder031
    {
        internal static ObjectId GetModelSpaceId(Database database) => SymbolUtilityServices.GetBlockModelSpaceId(database);
    }
}
