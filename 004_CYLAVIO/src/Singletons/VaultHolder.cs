using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class VaultHolder
    {
        internal static DBObject GetObject(Transaction transaction, ObjectId id, OpenMode mode) => transaction.GetObject(id, mode);
    }
}
