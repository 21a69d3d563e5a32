using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0859
    {
        internal static void SetDatabaseDefaults(Entity entity) => entity.SetDatabaseDefaults();
    }
}
