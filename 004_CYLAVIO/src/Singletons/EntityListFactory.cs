using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityListFactory
    {
        internal static List<Entity> CreateEntityList() => new List<Entity>();
    }
}
