using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SlotHolder114
    {
        // TILEMODE as a number: 1 while model space is current, 0 in paper space.
        internal static long GetEntityId(Database database) => System.Convert.ToInt64(database.TileMode);
    }
}
