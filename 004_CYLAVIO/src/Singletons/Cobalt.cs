using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Cobalt
    {
        internal static Handle GetHandle(ref ObjectId id) => id.Handle;
    }
}
