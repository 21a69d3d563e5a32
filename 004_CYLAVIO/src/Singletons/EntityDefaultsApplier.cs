using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityDefaultsApplier
    {
        internal static void SetDatabaseDefaults(Entity entity) => entity.SetDatabaseDefaults();
    }
}
