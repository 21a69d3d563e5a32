using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder01115
    {
        internal static Database GetDatabase() => HostApplicationServices.WorkingDatabase;
    }
}
