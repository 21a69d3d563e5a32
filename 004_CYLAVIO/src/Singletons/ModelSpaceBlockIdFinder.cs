using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ModelSpaceBlockIdFinder
    {
        internal static ObjectId GetSpaceId(Database database) => SymbolUtilityServices.GetBlockModelSpaceId(database);
    }
}
