using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TransactionErasedObjectOpener
    {
        internal static DBObject GetObject(Transaction transaction, ObjectId id, OpenMode mode, bool openErased) => transaction.GetObject(id, mode, openErased);
    }
}
