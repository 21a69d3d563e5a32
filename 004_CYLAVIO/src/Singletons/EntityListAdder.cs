using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityListAdder
    {
        internal static void AddEntity(List<Entity> entities, Entity entity) => entities.Add(entity);
    }
}
