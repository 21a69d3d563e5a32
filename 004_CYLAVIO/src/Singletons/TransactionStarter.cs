using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TransactionStarter
    {
        internal static Transaction StartTransaction(TransactionManager manager) => manager.StartTransaction();
    }
}
