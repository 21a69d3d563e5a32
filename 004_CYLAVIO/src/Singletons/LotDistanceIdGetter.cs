using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LotDistanceIdGetter
    {
        internal static ObjectId GetObjectId(lotDist item) => item.oid;
    }
}
