using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TransactionObjectOpener
    {
        internal static DBObject GetObject(Transaction transaction, ObjectId id, OpenMode mode) => transaction.GetObject(id, mode);
    }
}
