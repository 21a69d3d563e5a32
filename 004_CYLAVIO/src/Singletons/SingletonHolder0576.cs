using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0576
    {
        internal static Transaction StartTransaction(TransactionManager manager) => manager.StartTransaction();
    }
}
