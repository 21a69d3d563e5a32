using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder11914
    {
        internal static void Commit(Transaction transaction) => transaction.Commit();
    }
}
