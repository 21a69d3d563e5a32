using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TransactionManagerAccess
    {
        internal static TransactionManager GetTransactionManager(Database database) => database.TransactionManager;
    }
}
