using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder422
    {
        internal static void AdjustAlignment(DBText text, Database database) => text.AdjustAlignment(database);
    }
}
