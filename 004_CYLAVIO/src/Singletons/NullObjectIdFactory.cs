using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class NullObjectIdFactory
    {
        internal static ObjectId CreateObjectId() => new ObjectId();
        internal static ObjectId GetNull() => ObjectId.Null;
        internal static ObjectId GetNullId() => ObjectId.Null;
        internal static ObjectId GetTargetId() => ObjectId.Null;
    }
}
