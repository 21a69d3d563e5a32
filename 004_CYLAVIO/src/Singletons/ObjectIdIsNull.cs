using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ObjectIdIsNull
    {
        internal static bool Check(ref ObjectId id) => id.IsNull;
        internal static bool Evaluate(ref ObjectId id) => id.IsNull;
        internal static bool IsNull(ref ObjectId id) => id.IsNull;
    }
}
