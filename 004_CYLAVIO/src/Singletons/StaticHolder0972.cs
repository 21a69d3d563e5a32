using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder0972
    {
        internal static bool IsErased(DBObject dbObject) => dbObject.IsErased;
    }
}
