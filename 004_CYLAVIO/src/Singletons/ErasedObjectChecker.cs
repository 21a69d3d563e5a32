using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ErasedObjectChecker
    {
        internal static bool IsErased(DBObject dbObject) => dbObject.IsErased;
    }
}
