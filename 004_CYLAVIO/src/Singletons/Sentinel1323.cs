using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel1323
    {
        internal static void Explode(Entity entity, DBObjectCollection entities) => entity.Explode(entities);
    }
}
