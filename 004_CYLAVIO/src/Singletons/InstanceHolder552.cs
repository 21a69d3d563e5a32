using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder552
    {
        internal static void AddEntity(List<Entity> entities, Entity entity) => entities.Add(entity);
    }
}
