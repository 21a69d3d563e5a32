using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DbTextAlignmentAdjuster
    {
        internal static void AdjustAlignment(DBText text, Database database) => text.AdjustAlignment(database);
    }
}
