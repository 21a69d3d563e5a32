using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdEraser
    {
        // Erases the entity behind the id in its own transaction.
        internal static void Apply(ObjectId id) => Erase(id);
        internal static void EraseObject(ObjectId id) => Erase(id);

        private static void Erase(ObjectId id)
        {
            using (Transaction transaction = id.Database.TransactionManager.StartTransaction())
            {
                transaction.GetObject(id, OpenMode.ForWrite).Erase();
                transaction.Commit();
            }
        }
    }
}
