using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ExplodedPartsCollector
    {
        internal static DBObjectCollection Explode(Entity entity) => Exploded(entity);
        internal static DBObjectCollection ExplodeRegion(Entity entity) => Exploded(entity);

        private static DBObjectCollection Exploded(Entity entity)
        {
            var parts = new DBObjectCollection();
            entity.Explode(parts);
            return parts;
        }
    }
}
