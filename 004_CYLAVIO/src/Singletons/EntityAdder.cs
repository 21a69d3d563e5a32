using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityAdder
    {
        internal static void AddToTransaction(Transaction transaction, DBObject obj, bool add) => transaction.AddNewlyCreatedDBObject(obj, add);
    }
}
