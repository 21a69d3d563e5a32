using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdListFactory
    {
        internal static List<ObjectId> CreateList() => new List<ObjectId>();
    }
}
