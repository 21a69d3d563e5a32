using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityExploder
    {
        internal static void Explode(Entity entity, DBObjectCollection entities) => entity.Explode(entities);
    }
}
