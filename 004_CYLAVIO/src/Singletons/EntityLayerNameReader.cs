using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityLayerNameReader
    {
        // The layer of the entity behind the id, read in its own transaction.
        internal static string GetLayerOf(ObjectId id) => LayerOf(id);
        internal static string ReadString(ObjectId id) => LayerOf(id);

        private static string LayerOf(ObjectId id)
        {
            using (Transaction transaction = id.Database.TransactionManager.StartTransaction())
                return ((Entity)transaction.GetObject(id, OpenMode.ForRead)).Layer;
        }
    }
}
