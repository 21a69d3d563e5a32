using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TransactionAbort
    {
        internal static void Abort(Transaction transaction) => transaction.Abort();
    }
}
