using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class ObjectIdGroupCreator
    {
        internal static void CreateGroup(ObjectIdCollection ids, string groupName) => ids.createGroup(groupName);
    }
}
