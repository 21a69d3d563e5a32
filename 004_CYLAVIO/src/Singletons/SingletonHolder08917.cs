using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder08917
    {
        internal static ObjectId GetObjectId(lotDist item) => item.oid;
    }
}
