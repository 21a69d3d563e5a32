using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LayerTableAccess
    {
        internal static ObjectId GetLayerTableId(Database database) => database.LayerTableId;
    }
}
