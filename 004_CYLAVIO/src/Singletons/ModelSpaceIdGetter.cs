using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ModelSpaceIdGetter
    {
        internal static ObjectId GetModelSpaceId(Database database) => SymbolUtilityServices.GetBlockModelSpaceId(database);
    }
}
