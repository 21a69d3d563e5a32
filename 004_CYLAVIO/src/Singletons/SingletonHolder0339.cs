using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder0339
    {
        internal static List<ObjectId> CreateList() => new List<ObjectId>();
    }
}
