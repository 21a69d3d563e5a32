using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ModelSpaceWblockCloner
    {
        // Copies the ids and what they need into the model space of the target database.
        internal static void CloneObjects(Database source, Database target, ObjectIdCollection ids, IdMapping mapping, DuplicateRecordCloning cloning) => source.WblockCloneObjects(ids, SymbolUtilityServices.GetBlockModelSpaceId(target), mapping, cloning, false);
        internal static void WblockCloneObjects(Database source, Database target, ObjectIdCollection ids, IdMapping mapping, DuplicateRecordCloning cloning) => source.WblockCloneObjects(ids, SymbolUtilityServices.GetBlockModelSpaceId(target), mapping, cloning, false);
    }
}
