using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0435
    {
        internal static List<Handle> CreateHandleList() => new List<Handle>();
    }
}
