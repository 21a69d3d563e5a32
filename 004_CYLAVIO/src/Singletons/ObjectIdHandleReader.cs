using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdHandleReader
    {
        internal static Handle GetHandle(ref ObjectId id) => id.Handle;
    }
}
