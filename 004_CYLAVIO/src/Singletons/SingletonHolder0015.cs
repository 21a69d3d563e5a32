using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0015
    {
        internal static List<Entity> CreateEntityList() => new List<Entity>();
    }
}
