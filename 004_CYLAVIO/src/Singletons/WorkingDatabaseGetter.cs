using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class WorkingDatabaseGetter
    {
        internal static Database GetDatabase() => HostApplicationServices.WorkingDatabase;
    }
}
