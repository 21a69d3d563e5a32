using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TransactionCommitter
    {
        internal static void Commit(Transaction transaction) => transaction.Commit();
    }
}
